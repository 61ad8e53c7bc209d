// Stand-in for the vendor SDK's access control contract.
namespace GarsalinSDK.Security
{
    public interface IAccessManager
    {
    }
}
