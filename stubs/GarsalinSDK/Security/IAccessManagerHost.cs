// Stand-in for the vendor SDK's contract of a host with access control.
namespace GarsalinSDK.Security
{
    public interface IAccessManagerHost
    {
    }
}
