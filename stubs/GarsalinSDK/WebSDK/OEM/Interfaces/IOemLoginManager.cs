// Stand-in for the vendor SDK's OEM sign-in manager contract.
using GarsalinSDK.WebSDK.OAuth.Interfaces;

namespace GarsalinSDK.WebSDK.OEM.Interfaces
{
    public interface IOemLoginManager : ILoginManager
    {
    }
}
