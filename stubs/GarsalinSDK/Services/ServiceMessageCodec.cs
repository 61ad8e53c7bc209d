// Stand-in for the vendor SDK's service transport: a message travels as two frames, its tag and its JSON.
using System;
using System.Collections.Generic;
using System.Text.Json;
using GarsalinSDK.Services.Interfaces;
using NetMQ;

namespace GarsalinSDK.Services
{
    /// <summary>
    /// The handlers registered by tag, and the framing shared by the server and client bases.
    /// </summary>
    internal sealed class ServiceMessageCodec
    {
        private readonly Dictionary<string, (Type Type, Func<IServiceMessage, IServiceMessage> Handler)> m_handlers =
            new Dictionary<string, (Type, Func<IServiceMessage, IServiceMessage>)>();

        public void Register<T>(string tag, Func<T, IServiceMessage> handler) where T : IServiceMessage
        {
            lock (m_handlers)
                m_handlers[tag] = (typeof(T), message => handler((T)message));
        }

        public IEnumerable<string> Tags
        {
            get
            {
                lock (m_handlers)
                    return new List<string>(m_handlers.Keys);
            }
        }

        /// <summary>
        /// Hands the message in <paramref name="frames"/> to the handler of its tag; null when no
        /// handler is registered for it.
        /// </summary>
        public IServiceMessage Dispatch(NetMQMessage frames)
        {
            (Type Type, Func<IServiceMessage, IServiceMessage> Handler) entry;
            bool found;
            lock (m_handlers)
                found = m_handlers.TryGetValue(frames[0].ConvertToString(), out entry);
            if (!found)
                return null;
            IServiceMessage message = (IServiceMessage)JsonSerializer.Deserialize(frames[1].ConvertToString(), entry.Type);
            return entry.Handler(message);
        }

        public static NetMQMessage Encode(IServiceMessage message)
        {
            NetMQMessage frames = new NetMQMessage();
            frames.Append(message.MessageTag);
            frames.Append(JsonSerializer.Serialize(message, message.GetType()));
            return frames;
        }
    }
}
