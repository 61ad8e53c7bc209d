// Stand-in for the vendor SDK's wireless router link manager (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Network.Abstraction.WirelessRouter
{
    public static class WirelessRouterLinkManager
    {
    }
}
