// Stand-in for the vendor SDK's signed-in user helpers.
using GarsalinSDK.WebSDK.OAuth.Models.Expressions;
using GarsalinSDK.WebSDK.OAuth.Responses;

namespace GarsalinSDK.WebSDK.OAuth.Extensions
{
    public static class UserInfoExtensions
    {
        /// <summary>
        /// True when <paramref name="user"/> is signed in and carries the claims of <paramref name="expression"/>.
        /// </summary>
        public static bool Satisfies(this UserInfo user, ClaimExpression expression)
        {
            return user != null && expression.IsSatisfiedBy(user.Claims);
        }
    }
}
