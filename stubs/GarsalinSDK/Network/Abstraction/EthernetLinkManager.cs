// Stand-in for the vendor SDK's base of the link managers bound to an IP address of a card.
using System.Net;

namespace GarsalinSDK.Network.Abstraction
{
    public abstract class EthernetLinkManager : LinkManager, IEthernetLinkManager
    {
        protected EthernetLinkManager(string kind, IPEndPoint localEndPoint, int remotePort, IPAddress netMask, string physicalAddress)
            : base($"{kind}:{localEndPoint}")
        {
            LocalEndPoint = localEndPoint;
            NetMask = netMask;
            PhysicalAddress = physicalAddress;
        }

        public IPEndPoint LocalEndPoint { get; }

        public IPAddress NetMask { get; }

        public string PhysicalAddress { get; }

        /// <summary>
        /// True when <paramref name="address"/> is in the subnet of the local address.
        /// </summary>
        public bool IsIPReachable(IPAddress address)
        {
            if (NetMask == null || address.AddressFamily != LocalEndPoint.Address.AddressFamily)
                return false;
            byte[] local = LocalEndPoint.Address.GetAddressBytes();
            byte[] remote = address.GetAddressBytes();
            byte[] mask = NetMask.GetAddressBytes();
            for (int i = 0; i < local.Length && i < mask.Length; i++)
            {
                if ((local[i] & mask[i]) != (remote[i] & mask[i]))
                    return false;
            }
            return true;
        }
    }
}
