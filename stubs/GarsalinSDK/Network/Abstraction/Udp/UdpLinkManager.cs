// Stand-in for the vendor SDK's Udp link manager. Plain stand-in.
using System.Net;

namespace GarsalinSDK.Network.Abstraction.Udp
{
    public class UdpLinkManager : EthernetLinkManager
    {
        public UdpLinkManager(IPEndPoint localEndPoint, int remotePort, IPAddress netMask, string physicalAddress)
            : base("Udp", localEndPoint, remotePort, netMask, physicalAddress)
        {
        }
    }
}
