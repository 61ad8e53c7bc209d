// Stand-in for the vendor SDK's device communication manager: holds link managers and known addresses; talks to no device.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using GarsalinSDK.Collections.Threading;
using GarsalinSDK.Network.Abstraction;
using GarsalinSDK.Network.Arguments;
using GarsalinSDK.Network.EventArguments;

namespace GarsalinSDK.Network
{
    /// <summary>
    /// Talks to the devices on the network through its link managers. This stand-in finds no device.
    /// </summary>
    public class CommunicationManager
    {
#pragma warning disable CS0067
        public event EventHandler<LinkManagerAddedEventArgs> LinkManagerAdded;
        public event EventHandler<LinkManagerRemovedEventArgs> LinkManagerRemoved;
        public event EventHandler<RemoteEntityFoundEventArgs> RemoteEntityFound;
        public event EventHandler<RemoteEntityRemovedEventArgs> RemoteEntityRemoved;
        public event EventHandler<ReceiveBufferFlushedEventArgs> BufferFlushed;
        public event EventHandler<InvalidMessageReceivedEventArgs> InvalidMessageReceived;
        public event EventHandler<IncomingMessageReceivedEventArgs> MessageReceived;
        public event EventHandler<OutgoingMessageSentEventArgs> MessageSent;
        public event EventHandler<OutgoingMessageSendFailedEventArgs> MessageSendFailed;
        public event EventHandler<MessageIgnoredEventArgs> MessageIgnored;
        public event EventHandler<MessageDiscardedEventArgs> MessageDiscarded;
        public event EventHandler<UntraslatableMessageReceivedEventArgs> UntranslatableMessageReceived;
        public event EventHandler<RequestMessageTimedOutEventArgs> RequestMessageTimedOut;
        public event EventHandler<RequestMessageFailedEventArgs> RequestMessageFailed;
#pragma warning restore CS0067

        public ProtocolManager ProtocolManager { get; } = new ProtocolManager();

        /// <summary>
        /// Addresses where devices were seen, kept between sessions.
        /// </summary>
        public ThreadSafeSet<IPAddress> KnownAddresses { get; } = new ThreadSafeSet<IPAddress>();

        public ConcurrentDictionary<string, LinkManager> LinkManagers { get; } = new ConcurrentDictionary<string, LinkManager>();

        public ThreadSafeList<RemoteEntity> RemoteEntities { get; } = new ThreadSafeList<RemoteEntity>();

        public bool IsStarted { get; private set; }

        /// <summary>
        /// The interfaces that are up, loopback left out.
        /// </summary>
        public static IEnumerable<NetworkInterface> GetAvailableNetworkInterfaces()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Where(x => x.OperationalStatus == OperationalStatus.Up && x.NetworkInterfaceType != NetworkInterfaceType.Loopback);
        }

        /// <summary>
        /// The IPv4 addresses of <paramref name="networkInterface"/>.
        /// </summary>
        public static IEnumerable<UnicastIPAddressInformation> GetAddressInformations(NetworkInterface networkInterface)
        {
            return networkInterface.GetIPProperties().UnicastAddresses.Where(x => x.Address.AddressFamily == AddressFamily.InterNetwork);
        }

        public bool AddLinkManager(LinkManager manager)
        {
            if (!LinkManagers.TryAdd(manager.UniqueId, manager))
                return false;
            LinkManagerAdded?.Invoke(this, new LinkManagerAddedEventArgs(manager));
            if (IsStarted)
                manager.Start();
            return true;
        }

        public bool RemoveLinkManager(LinkManager manager)
        {
            if (!LinkManagers.TryRemove(manager.UniqueId, out _))
                return false;
            manager.Stop();
            LinkManagerRemoved?.Invoke(this, new LinkManagerRemovedEventArgs(manager));
            return true;
        }

        public void Start()
        {
            IsStarted = true;
            foreach (LinkManager manager in LinkManagers.Values)
                manager.Start();
        }

        public void Stop()
        {
            IsStarted = false;
            foreach (LinkManager manager in LinkManagers.Values)
                manager.Stop();
        }

        /// <summary>
        /// Looks for devices; none answers this stand-in.
        /// </summary>
        public void Discovery()
        {
        }

        public bool GetRemoteEntity(string uniqueId, ref RemoteEntity entity)
        {
            RemoteEntity found = RemoteEntities.FirstOrDefault(x => x.UniqueId == uniqueId);
            if (found == null)
                return false;
            entity = found;
            return true;
        }

        public bool TryGetEntityLink(RemoteEntity entity, ref Link link)
        {
            return false;
        }

        /// <summary>
        /// Adds a device saved in a project, to be looked for; no device is reached in this stand-in.
        /// </summary>
        public bool TryAddRemoteEntity(string communicationId, string uniqueId, string protocolId, string modelId, string roleInfo, string serialNumber, string easySwapId, Guid linkId)
        {
            return false;
        }
    }
}
