// Stand-in for the vendor SDK's saved state of a network interface.
namespace GarsalinSDK.Network
{
    public class NetworkSettings
    {
        public string InterfaceId { get; set; }

        public bool Active { get; set; }
    }
}
