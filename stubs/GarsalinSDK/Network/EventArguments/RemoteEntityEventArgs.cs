// Stand-in for the vendor SDK's device event data.
using System;

namespace GarsalinSDK.Network.EventArguments
{
    public abstract class RemoteEntityEventArgs : EventArgs
    {
        public RemoteEntity Entity { get; }
    }

    public class RemoteEntityFoundEventArgs : RemoteEntityEventArgs
    {
    }

    public class RemoteEntityRemovedEventArgs : RemoteEntityEventArgs
    {
    }

    public class RemoteEntityConnectedEventArgs : RemoteEntityEventArgs
    {
    }

    public class RemoteEntityDisconnectedEventArgs : RemoteEntityEventArgs
    {
    }
}
