// Stand-in for the vendor SDK's local access control (user sign-in on the machine): no access database, nobody is signed in.
using System;
using System.Data;
using GarsalinSDK.Events;

namespace GarsalinSDK.Security
{
    public class AccessManager : IAccessManager
    {
        public static AccessManager Instance { get; } = new AccessManager();

#pragma warning disable CS0067
        public event EventHandler<EventArgsWrapper<string>> OnUserLoggedIn;
        public event EventHandler<EventArgsWrapper<string>> OnUserLoggedOut;
        public event EventHandler OnAccessControlChanged;
#pragma warning restore CS0067

        /// <summary>
        /// The access database; none is loaded.
        /// </summary>
        public DataSet Data => null;

        public bool IsAccessControlEnabled => false;

        public bool IsLoggedIn => false;

        /// <summary>
        /// The signed-in user's name; nobody is signed in.
        /// </summary>
        public string Username => null;

        /// <summary>
        /// Always false: no user is known.
        /// </summary>
        public bool Login(string userName, string password) => false;

        public void Logout()
        {
        }
    }
}
