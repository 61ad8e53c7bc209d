// Stand-in for the vendor SDK's contract of a link manager bound to an IP address.
using System.Net;

namespace GarsalinSDK.Network.Abstraction
{
    public interface IEthernetLinkManager
    {
        IPEndPoint LocalEndPoint { get; }

        bool IsIPReachable(IPAddress address);
    }
}
