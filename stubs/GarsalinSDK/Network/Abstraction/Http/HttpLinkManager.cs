// Stand-in for the vendor SDK's Http link manager. Plain stand-in.
using System.Net;

namespace GarsalinSDK.Network.Abstraction.Http
{
    public class HttpLinkManager : EthernetLinkManager
    {
        public HttpLinkManager(IPEndPoint localEndPoint, int remotePort, IPAddress netMask, string physicalAddress)
            : base("Http", localEndPoint, remotePort, netMask, physicalAddress)
        {
        }
    }
}
