using System.Threading.Tasks;
using Armonia.DataManager.Interfaces;
using GarsalinSDK.Audio.Common.Claims;
using GarsalinSDK.Interfaces;
using GarsalinSDK.Versioning;
using GarsalinSDK.WebSDK.OAuth.Extensions;
using GarsalinSDK.WebSDK.OAuth.Responses;
using GarsalinSDK.WebSDK.OEM;
using System.Windows;

namespace Armonia.DataManager
{
    /// <summary>
    /// Manages the login process using the OEM server to authenticate the user.
    /// </summary>
    public class ArmoniaLoginManager : BaseOemLoginManager
    {
        private const string CLIENT_ID = "YOUR_CLIENT_ID";

        /// <summary>
        /// Initializes a new instance of the <see cref="ArmoniaLoginManager"/> class.
        /// </summary>
        /// <param name="info">The information.</param>
        internal ArmoniaLoginManager(IApplicationInfo info)
            : base(CLIENT_ID, info.CompanyAppDataDirectory, 50224)
        {
        }

        /// <summary>
        /// Called when login succeeds.
        /// </summary>
        /// <param name="userInfo">Information about the user.</param>
        protected override Task OnLoginSucceeded(UserInfo userInfo)
        {
            // The font override applies only to PreVersion and Release builds, and only to users
            // who carry that claim.
            if (VersionHandler.IsAny(VersionType.PreVersion, VersionType.Release) && userInfo.Satisfies(KnownClaims.ForceRandomFont))
            {
                (Application.Current as App)?.OverrideFont("random");
            }

            // The base handler still runs whether or not the font was overridden.
            return base.OnLoginSucceeded(userInfo);
        }
    }
}
