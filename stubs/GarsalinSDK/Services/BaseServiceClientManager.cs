// Stand-in for the vendor SDK's service client base, on NetMQ: a queue of requests sent one at a
// time, and a subscriber that hands each published message to the handler of its tag.
using System;
using System.Collections.Concurrent;
using System.Threading;
using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.Extensions;
using GarsalinSDK.Services.Interfaces;
using NetMQ;
using NetMQ.Sockets;

namespace GarsalinSDK.Services
{
    public abstract class BaseServiceClientManager
    {
        private readonly ServiceMessageCodec m_codec = new ServiceMessageCodec();
        private readonly BlockingCollection<IServiceMessage> m_queue = new BlockingCollection<IServiceMessage>();
        private readonly string m_requestEndpoint;
        private readonly string m_subscriberEndpoint;
        private readonly int m_requestTimeout;
        private readonly int m_queueCycle;
        private readonly int m_subscriberTimeout;
        private readonly int m_silenceTimeout;
        private CancellationTokenSource m_stop;
        private Thread m_requestThread;
        private Thread m_subscriberThread;

        /// <param name="requestEndpoint">Address of the service's replier.</param>
        /// <param name="subscriberEndpoint">Address of the service's publisher.</param>
        /// <param name="requestTimeout">Milliseconds a request waits for its reply before it is dropped.</param>
        /// <param name="queueCycle">Milliseconds the queue waits for a request before it checks for a stop.</param>
        /// <param name="subscriberTimeout">Milliseconds the subscriber waits for a message before it checks for a stop.</param>
        /// <param name="silenceTimeout">Milliseconds without a published message after which the subscriber connects anew.</param>
        protected BaseServiceClientManager(string requestEndpoint, string subscriberEndpoint, int requestTimeout, int queueCycle, int subscriberTimeout, int silenceTimeout)
        {
            m_requestEndpoint = requestEndpoint;
            m_subscriberEndpoint = subscriberEndpoint;
            m_requestTimeout = requestTimeout;
            m_queueCycle = queueCycle;
            m_subscriberTimeout = subscriberTimeout;
            m_silenceTimeout = silenceTimeout;
        }

        /// <summary>
        /// Published messages tagged <paramref name="tag"/> are read as <typeparamref name="T"/>
        /// and handed to <paramref name="handler"/>.
        /// </summary>
        protected void RegisterMessageHandler<T>(string tag, Action<T> handler) where T : IServiceMessage
        {
            m_codec.Register<T>(tag, message =>
            {
                handler(message);
                return null;
            });
        }

        /// <summary>
        /// Queues a request for the service; it is sent once the ones before it are answered.
        /// </summary>
        protected void Enqueue(IServiceMessage message)
        {
            m_queue.Add(message);
        }

        protected virtual void Start()
        {
            if (m_stop != null)
                return;
            m_stop = new CancellationTokenSource();
            CancellationToken token = m_stop.Token;
            m_requestThread = new Thread(() => runRequests(token)) { IsBackground = true, Name = "service requests" };
            m_subscriberThread = new Thread(() => runSubscriber(token)) { IsBackground = true, Name = "service subscriber" };
            m_requestThread.Start();
            m_subscriberThread.Start();
        }

        protected virtual void Stop()
        {
            if (m_stop == null)
                return;
            m_stop.Cancel();
            if (Thread.CurrentThread != m_requestThread)
                m_requestThread.Join();
            if (Thread.CurrentThread != m_subscriberThread)
                m_subscriberThread.Join();
            m_stop = null;
        }

        private void runRequests(CancellationToken token)
        {
            RequestSocket socket = null;
            TimeSpan timeout = TimeSpan.FromMilliseconds(m_requestTimeout);
            try
            {
                while (!token.IsCancellationRequested)
                {
                    if (!m_queue.TryTake(out IServiceMessage message, m_queueCycle))
                        continue;
                    if (socket == null)
                    {
                        socket = new RequestSocket();
                        socket.Options.Linger = TimeSpan.Zero;
                        socket.Connect(m_requestEndpoint);
                    }
                    socket.SendMultipartMessage(ServiceMessageCodec.Encode(message));
                    NetMQMessage reply = null;
                    if (!socket.TryReceiveMultipartMessage(timeout, ref reply))
                    {
                        // A request socket that got no reply cannot send again: it is made anew.
                        LogManager.WriteWarning($"No reply from the service to {message.MessageTag}");
                        socket.Dispose();
                        socket = null;
                    }
                }
            }
            finally
            {
                socket?.Dispose();
            }
        }

        private void runSubscriber(CancellationToken token)
        {
            TimeSpan timeout = TimeSpan.FromMilliseconds(m_subscriberTimeout);
            while (!token.IsCancellationRequested)
            {
                using SubscriberSocket socket = new SubscriberSocket();
                socket.Options.Linger = TimeSpan.Zero;
                socket.Connect(m_subscriberEndpoint);
                foreach (string tag in m_codec.Tags)
                    socket.Subscribe(tag);
                DateTime lastMessage = DateTime.UtcNow;
                while (!token.IsCancellationRequested && (DateTime.UtcNow - lastMessage).TotalMilliseconds < m_silenceTimeout)
                {
                    NetMQMessage frames = null;
                    if (!socket.TryReceiveMultipartMessage(timeout, ref frames))
                        continue;
                    lastMessage = DateTime.UtcNow;
                    try
                    {
                        if (frames.FrameCount == 2)
                            m_codec.Dispatch(frames);
                    }
                    catch (Exception ex)
                    {
                        LogManager.WriteError(ex.GetLogMessage("Exception while handling a service message"));
                    }
                }
            }
        }
    }
}
