// Stand-in for the vendor SDK's discovery settings.
using System;

namespace GarsalinSDK.Network.Helpers
{
    public class NetworkDiscoveryHelper
    {
        [Flags]
        public enum DiscoveryOptions
        {
            None = 0,
            Broadcast = 1,
            Multicast = 2,
        }

        public static NetworkDiscoveryHelper Istance { get; } = new NetworkDiscoveryHelper();

        public DiscoveryOptions Options { get; set; } = DiscoveryOptions.Broadcast | DiscoveryOptions.Multicast;
    }
}
