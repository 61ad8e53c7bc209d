// Stand-in for the vendor SDK's UDP link manager listening on every interface. Plain stand-in.
using System.Net;

namespace GarsalinSDK.Network.Abstraction.Udp
{
    public class AnyInterfaceUdpLinkManager : UdpLinkManager
    {
        public AnyInterfaceUdpLinkManager(int localPort, int remotePort, CommunicationManager communicationManager)
            : base(new IPEndPoint(IPAddress.Any, localPort), remotePort, IPAddress.Any, string.Empty)
        {
        }
    }
}
