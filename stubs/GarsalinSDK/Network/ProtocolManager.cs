// Stand-in for the vendor SDK's manager of device protocols. Plain stand-in.
namespace GarsalinSDK.Network
{
    public class ProtocolManager
    {
    }
}
