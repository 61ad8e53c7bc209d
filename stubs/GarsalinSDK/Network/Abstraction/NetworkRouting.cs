// Stand-in for the vendor SDK's IP addressing modes of a network interface.
namespace GarsalinSDK.Network.Abstraction
{
    /// <summary>How a network interface gets its IP address.</summary>
    public enum NetworkRouting
    {
        DHCP,
        Static
    }
}
