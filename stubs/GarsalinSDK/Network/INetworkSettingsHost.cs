// Stand-in for the vendor SDK's contract of a host keeping the network interface choices (exported; no member is called through it).
namespace GarsalinSDK.Network
{
    public interface INetworkSettingsHost
    {
    }
}
