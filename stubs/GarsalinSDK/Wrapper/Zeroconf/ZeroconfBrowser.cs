// Stand-in for the vendor SDK's zero-configuration service browser (namespace imported by the host). Plain stand-in.
namespace GarsalinSDK.Wrapper.Zeroconf
{
    public class ZeroconfBrowser
    {
    }
}
