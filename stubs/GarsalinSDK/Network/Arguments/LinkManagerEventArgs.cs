// Stand-in for the vendor SDK's link manager event data.
using System;
using GarsalinSDK.Network.Abstraction;

namespace GarsalinSDK.Network.Arguments
{
    public abstract class LinkManagerEventArgs : EventArgs
    {
        protected LinkManagerEventArgs(LinkManager manager)
        {
            Manager = manager;
        }

        public LinkManager Manager { get; }
    }

    public class LinkManagerAddedEventArgs : LinkManagerEventArgs
    {
        public LinkManagerAddedEventArgs(LinkManager manager) : base(manager) { }
    }

    public class LinkManagerRemovedEventArgs : LinkManagerEventArgs
    {
        public LinkManagerRemovedEventArgs(LinkManager manager) : base(manager) { }
    }

    public class LinkManagerStartedEventArgs : LinkManagerEventArgs
    {
        public LinkManagerStartedEventArgs(LinkManager manager) : base(manager) { }
    }

    public class LinkManagerStoppedEventArgs : LinkManagerEventArgs
    {
        public LinkManagerStoppedEventArgs(LinkManager manager) : base(manager) { }
    }
}
