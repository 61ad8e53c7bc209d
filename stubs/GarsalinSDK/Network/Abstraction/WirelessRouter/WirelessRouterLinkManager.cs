// Stand-in for the vendor SDK's wireless router link manager. Plain stand-in.
namespace GarsalinSDK.Network.Abstraction.WirelessRouter
{
    public class WirelessRouterLinkManager : LinkManager
    {
        public WirelessRouterLinkManager() : base("WirelessRouter")
        {
        }
    }
}
