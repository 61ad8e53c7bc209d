// Stand-in for the vendor SDK's message traffic event data. Plain records of what a link saw.
using System;
using GarsalinSDK.Network.Interfaces;
using GarsalinSDK.Network.Messages;

namespace GarsalinSDK.Network.EventArguments
{
    public abstract class LinkEventArgs : EventArgs
    {
        public Link Link { get; set; }
    }

    public class ReceiveBufferFlushedEventArgs : LinkEventArgs
    {
        public byte[] Data { get; set; }
    }

    public class UntraslatableMessageReceivedEventArgs : LinkEventArgs
    {
        public byte[] Data { get; set; }
    }

    public class InvalidMessageReceivedEventArgs : LinkEventArgs
    {
        public IMessage Message { get; set; }
        public byte[] Data { get; set; }
        public int Offset { get; set; }
        public int Count { get; set; }
    }

    public class IncomingMessageReceivedEventArgs : LinkEventArgs
    {
        public RemoteEntity Entity { get; set; }
        public IMessage Message { get; set; }
    }

    public class OutgoingMessageSentEventArgs : LinkEventArgs
    {
        public RemoteEntity Entity { get; set; }
        public IMessage Message { get; set; }
    }

    public class OutgoingMessageSendFailedEventArgs : LinkEventArgs
    {
        public RemoteEntity Entity { get; set; }
        public IMessage Message { get; set; }
    }

    public class MessageIgnoredEventArgs : LinkEventArgs
    {
        public RemoteEntity Entity { get; set; }
        public IMessage Message { get; set; }
        public string Reason { get; set; }
    }

    public class MessageDiscardedEventArgs : LinkEventArgs
    {
        public IMessage Message { get; set; }
        public string Details { get; set; }
        public bool IsDiscardHandled { get; set; }
    }

    public class RequestMessageTimedOutEventArgs : LinkEventArgs
    {
        public RemoteEntity Entity { get; set; }
        public BaseMessage Request { get; set; }
        public int AvailableRetries { get; set; }
        public int Priority { get; set; }
    }

    public class RequestMessageFailedEventArgs : LinkEventArgs
    {
        public RemoteEntity Entity { get; set; }
        public BaseMessage Request { get; set; }
    }
}
