// Stand-in for the vendor SDK's network interface helpers.
using System.Net.NetworkInformation;

namespace GarsalinSDK.Network.Helpers
{
    public static class NetworkInterfaceHelper
    {
        public static NetworkInterface[] GetAllNetworkInterfaces() => NetworkInterface.GetAllNetworkInterfaces();
    }
}
