// Stand-in for the vendor SDK's Bluetooth LE link manager. Plain stand-in.
namespace GarsalinSDK.Network.Abstraction.Ble
{
    public class BleLinkManager : LinkManager
    {
        public BleLinkManager() : base("Ble")
        {
        }
    }
}
