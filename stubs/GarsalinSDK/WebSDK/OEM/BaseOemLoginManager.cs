// Stand-in for the vendor SDK's OEM sign-in manager: the sign-in server is not reached, the user is never signed in.
using System;
using System.Threading;
using System.Threading.Tasks;
using GarsalinSDK.WebSDK.OAuth.Responses;
using GarsalinSDK.WebSDK.OEM.Interfaces;

namespace GarsalinSDK.WebSDK.OEM
{
    public abstract class BaseOemLoginManager : IOemLoginManager
    {
        /// <param name="clientId">The application's id at the sign-in server.</param>
        /// <param name="dataDirectory">Where the session would be kept.</param>
        /// <param name="callbackPort">The loopback port the sign-in page would answer to.</param>
        protected BaseOemLoginManager(string clientId, string dataDirectory, int callbackPort)
        {
        }

        public event EventHandler<UserInfo> LoginSucceeded;

#pragma warning disable CS0067
        public event EventHandler LogoutSucceeded;
#pragma warning restore CS0067

        /// <summary>
        /// Always null: not signed in.
        /// </summary>
        public UserInfo LoggedUserInfo => null;

        /// <summary>
        /// Answers "not signed in".
        /// </summary>
        public Task<bool> Login(bool interactive, CancellationToken cancellationToken) => Task.FromResult(false);

        protected virtual Task OnLoginSucceeded(UserInfo userInfo)
        {
            LoginSucceeded?.Invoke(this, userInfo);
            return Task.CompletedTask;
        }
    }
}
