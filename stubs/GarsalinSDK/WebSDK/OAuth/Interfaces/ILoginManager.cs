// Stand-in for the vendor SDK's sign-in manager contract.
using System;
using System.Threading;
using System.Threading.Tasks;
using GarsalinSDK.WebSDK.OAuth.Responses;

namespace GarsalinSDK.WebSDK.OAuth.Interfaces
{
    public interface ILoginManager
    {
        event EventHandler<UserInfo> LoginSucceeded;

        event EventHandler LogoutSucceeded;

        /// <summary>
        /// The signed-in user, or null.
        /// </summary>
        UserInfo LoggedUserInfo { get; }

        Task<bool> Login(bool interactive, CancellationToken cancellationToken);
    }
}
