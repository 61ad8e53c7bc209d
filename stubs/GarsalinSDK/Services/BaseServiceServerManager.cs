// Stand-in for the vendor SDK's service server base, on NetMQ: a replier that answers requests by
// tag, and a publisher that sends what OnPublisherCycle yields on a timer.
using System;
using System.Collections.Generic;
using System.Threading;
using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.Extensions;
using GarsalinSDK.Services.Interfaces;
using GarsalinSDK.Services.Messages;
using NetMQ;
using NetMQ.Sockets;

namespace GarsalinSDK.Services
{
    public abstract class BaseServiceServerManager
    {
        private readonly ServiceMessageCodec m_codec = new ServiceMessageCodec();
        private readonly string m_replierEndpoint;
        private readonly string m_publisherEndpoint;
        private readonly int m_replierTimeout;
        private readonly int m_publisherCycle;
        private CancellationTokenSource m_stop;
        private Thread m_replierThread;
        private Thread m_publisherThread;

        /// <param name="replierEndpoint">Address the replier binds.</param>
        /// <param name="publisherEndpoint">Address the publisher binds.</param>
        /// <param name="replierTimeout">Milliseconds the replier waits for a request before it checks for a stop.</param>
        /// <param name="publisherCycle">Milliseconds between two publisher cycles.</param>
        protected BaseServiceServerManager(string replierEndpoint, string publisherEndpoint, int replierTimeout, int publisherCycle)
        {
            m_replierEndpoint = replierEndpoint;
            m_publisherEndpoint = publisherEndpoint;
            m_replierTimeout = replierTimeout;
            m_publisherCycle = publisherCycle;
        }

        /// <summary>
        /// Requests tagged <paramref name="tag"/> are read as <typeparamref name="T"/> and answered
        /// with what <paramref name="handler"/> returns.
        /// </summary>
        protected void RegisterCommandHandler<T>(string tag, Func<T, IServiceMessage> handler) where T : IServiceMessage
        {
            m_codec.Register(tag, handler);
        }

        /// <summary>
        /// The messages sent on each publisher cycle.
        /// </summary>
        protected virtual IEnumerable<IServiceMessage> OnPublisherCycle()
        {
            yield break;
        }

        protected void Start()
        {
            if (m_stop != null)
                return;
            m_stop = new CancellationTokenSource();
            CancellationToken token = m_stop.Token;
            m_replierThread = new Thread(() => runReplier(token)) { IsBackground = true, Name = "service replier" };
            m_publisherThread = new Thread(() => runPublisher(token)) { IsBackground = true, Name = "service publisher" };
            m_replierThread.Start();
            m_publisherThread.Start();
        }

        protected void Stop()
        {
            if (m_stop == null)
                return;
            m_stop.Cancel();
            if (Thread.CurrentThread != m_replierThread)
                m_replierThread.Join();
            if (Thread.CurrentThread != m_publisherThread)
                m_publisherThread.Join();
            m_stop = null;
        }

        private void runReplier(CancellationToken token)
        {
            using ResponseSocket socket = new ResponseSocket();
            socket.Bind(m_replierEndpoint);
            TimeSpan timeout = TimeSpan.FromMilliseconds(m_replierTimeout);
            while (!token.IsCancellationRequested)
            {
                NetMQMessage request = null;
                if (!socket.TryReceiveMultipartMessage(timeout, ref request))
                    continue;
                IServiceMessage reply = null;
                try
                {
                    if (request.FrameCount == 2)
                        reply = m_codec.Dispatch(request);
                }
                catch (Exception ex)
                {
                    LogManager.WriteError(ex.GetLogMessage("Exception while handling a service request"));
                }
                socket.SendMultipartMessage(ServiceMessageCodec.Encode(reply ?? new EmptyServiceMessage()));
            }
        }

        private void runPublisher(CancellationToken token)
        {
            using PublisherSocket socket = new PublisherSocket();
            socket.Bind(m_publisherEndpoint);
            while (!token.WaitHandle.WaitOne(m_publisherCycle))
            {
                try
                {
                    foreach (IServiceMessage message in OnPublisherCycle())
                        socket.SendMultipartMessage(ServiceMessageCodec.Encode(message));
                }
                catch (Exception ex)
                {
                    LogManager.WriteError(ex.GetLogMessage("Exception while publishing"));
                }
            }
        }
    }
}
