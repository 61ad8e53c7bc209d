// Stand-in for the vendor SDK's link manager base: one transport on one interface. Plain stand-in: sends and receives nothing.
using System;
using GarsalinSDK.Network.Arguments;

namespace GarsalinSDK.Network.Abstraction
{
    public abstract class LinkManager
    {
        public event EventHandler<LinkManagerStartedEventArgs> Started;
        public event EventHandler<LinkManagerStoppedEventArgs> Stopped;

        protected LinkManager(string uniqueId)
        {
            UniqueId = uniqueId;
        }

        public string UniqueId { get; }

        public bool IsStarted { get; private set; }

        public void Start()
        {
            if (IsStarted)
                return;
            IsStarted = true;
            Started?.Invoke(this, new LinkManagerStartedEventArgs(this));
        }

        public void Stop()
        {
            if (!IsStarted)
                return;
            IsStarted = false;
            Stopped?.Invoke(this, new LinkManagerStoppedEventArgs(this));
        }

        public override string ToString() => UniqueId;
    }
}
