// Stand-in for the vendor SDK's network extension helpers.
using System.Linq;
using System.Net.NetworkInformation;

namespace GarsalinSDK.Network.Extensions
{
    public static class NetworkExtensions
    {
        /// <summary>
        /// The bytes of the address in hexadecimal joined by <paramref name="separator"/>, e.g. 00:1A:2B:3C:4D:5E.
        /// </summary>
        public static string ToString(this PhysicalAddress address, string separator)
        {
            return string.Join(separator, address.GetAddressBytes().Select(x => x.ToString("X2")));
        }

        /// <summary>
        /// One line describing the card: name, type, speed, MAC and IP addresses.
        /// </summary>
        public static string ToInfoString(this NetworkInterface nic)
        {
            string addresses = string.Join(", ", nic.GetIPProperties().UnicastAddresses.Select(x => x.Address));
            return $"{nic.Name} ({nic.Description}) {nic.NetworkInterfaceType} {nic.Speed / 1000000} Mb/s MAC {nic.GetPhysicalAddress().ToString(":")} IP {addresses}";
        }
    }
}
