// Stand-in for the vendor SDK's Zmq link manager. Plain stand-in.
using System.Net;

namespace GarsalinSDK.Network.Abstraction.Zmq
{
    public class ZmqLinkManager : EthernetLinkManager
    {
        public ZmqLinkManager(IPEndPoint localEndPoint, int remotePort, IPAddress netMask, string physicalAddress)
            : base("Zmq", localEndPoint, remotePort, netMask, physicalAddress)
        {
        }
    }
}
