// Stand-in for the vendor's identity token store: nobody is signed in, so there is no token.
namespace GarsalinSDK.WebSDK.OAuth
{
    public class GarsalinIdentityTokenManager
    {
        public static GarsalinIdentityTokenManager Istance { get; } = new GarsalinIdentityTokenManager();

        /// <summary>
        /// Null: not signed in.
        /// </summary>
        public string Token => null;
    }
}
