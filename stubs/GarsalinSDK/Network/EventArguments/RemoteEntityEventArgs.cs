// Stand-in for the vendor SDK's device event data.
using System;

namespace GarsalinSDK.Network.EventArguments
{
    public abstract class RemoteEntityEventArgs : EventArgs
    {
        protected RemoteEntityEventArgs(RemoteEntity entity)
        {
            Entity = entity;
        }

        public RemoteEntity Entity { get; }
    }

    public class RemoteEntityFoundEventArgs : RemoteEntityEventArgs
    {
        public RemoteEntityFoundEventArgs(RemoteEntity entity) : base(entity) { }
    }

    public class RemoteEntityRemovedEventArgs : RemoteEntityEventArgs
    {
        public RemoteEntityRemovedEventArgs(RemoteEntity entity) : base(entity) { }
    }

    public class RemoteEntityConnectedEventArgs : RemoteEntityEventArgs
    {
        public RemoteEntityConnectedEventArgs(RemoteEntity entity) : base(entity) { }
    }

    public class RemoteEntityDisconnectedEventArgs : RemoteEntityEventArgs
    {
        public RemoteEntityDisconnectedEventArgs(RemoteEntity entity) : base(entity) { }
    }
}
