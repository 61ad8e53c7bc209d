// Stand-in for the vendor SDK's Bluetooth LE link manager (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Network.Abstraction.Ble
{
    public static class BleLinkManager
    {
    }
}
