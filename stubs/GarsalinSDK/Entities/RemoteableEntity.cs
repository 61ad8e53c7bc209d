// Stand-in for the vendor SDK's workspace entity that can be linked to a remote device. Plain stand-in.
using System;
using GarsalinSDK.Audio.Entities;
using GarsalinSDK.Audio.Entities.Enums;

namespace GarsalinSDK.Entities
{
    /// <summary>A workspace entity that can be linked to a device on the network.</summary>
    public class RemoteableEntity : SynchronizableEntity
    {
        public string LinkId { get; set; }
        public string UniqueId { get; set; }
        public bool IsInitializing { get; set; }
        public bool IsBusy { get; set; }
        public bool IgnoreNextDesynchronization { get; set; }
        public EntityValue<string> RemoteableName { get; } = new EntityValue<string>();
        public LinkState LinkState { get; set; }

        public event EventHandler<InitializationStartedEventArgs> InitializationStarted;
        public event EventHandler<InitializationFailedEventArgs> InitializationFailed;
        public event EventHandler<InitializationAbortedEventArgs> InitializationAborted;
        public event EventHandler<InitializationSucceededEventArgs> InitializationSucceeded;
        public event EventHandler<RealignStartedEventArgs> RealignStarted;
        public event EventHandler<RealignAbortedEventArgs> RealignAborted;
        public event EventHandler<RealignFailedEventArgs> RealignFailed;
        public event EventHandler<RealignSucceededEventArgs> RealignSucceeded;
        public event EventHandler<DesynchronizedEventArgs> Desynchronized;
        public event EventHandler<ComponentsWithCoercedValueEventArgs> ComponentsValueCoerced;
        public event EventHandler<LinkUpEventArgs> LinkUp;
        public event EventHandler<LinkDownEventArgs> LinkDown;

        /// <summary>Stops talking to the linked device until the link is resumed.</summary>
        public void PauseCommunicationLink()
        { }

        /// <summary>Starts talking to the linked device again.</summary>
        public void ResumeCommunicationLink(bool forceRead, bool resetDesynchronization)
        { }
    }
}
