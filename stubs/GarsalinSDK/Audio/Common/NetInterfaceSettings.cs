// Stand-in for the vendor SDK's IP settings of a device network interface.
using System.Net;
using GarsalinSDK.Network.Abstraction;

namespace GarsalinSDK.Audio.Common
{
    /// <summary>IP settings of a network interface of a device.</summary>
    public class NetInterfaceSettings
    {
        public NetInterfaceSettings(NetworkRouting addressingConfiguration, IPAddress ip, IPAddress subnetMask, IPAddress gateway, IPAddress dns)
        {
            AddressingConfiguration = addressingConfiguration;
            Ip = ip;
            SubnetMask = subnetMask;
            Gateway = gateway;
            Dns = dns;
        }

        public NetworkRouting AddressingConfiguration { get; }
        public IPAddress Ip { get; }
        public IPAddress SubnetMask { get; }
        public IPAddress Gateway { get; }
        public IPAddress Dns { get; }
    }
}
