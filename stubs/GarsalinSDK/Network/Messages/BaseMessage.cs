// Stand-in for the vendor SDK's device message base.
using GarsalinSDK.Network.Interfaces;

namespace GarsalinSDK.Network.Messages
{
    public abstract class BaseMessage : IMessage
    {
        public int MessageId { get; set; }
    }

    /// <summary>
    /// A message that carries meter readings.
    /// </summary>
    public interface IMeterMessage : IMessage
    {
    }

    /// <summary>
    /// A message that carries meter readings at times.
    /// </summary>
    public interface ICanBeMeterMessage : IMessage
    {
        bool IsMeterMessage { get; }
    }
}
