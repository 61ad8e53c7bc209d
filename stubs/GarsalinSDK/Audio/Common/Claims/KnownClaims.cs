// Stand-in for the vendor SDK's claims known to the audio applications.
using GarsalinSDK.WebSDK.OAuth.Models.Expressions;

namespace GarsalinSDK.Audio.Common.Claims
{
    /// <summary>Claims a signed-in user may carry.</summary>
    public static class KnownClaims
    {
        public static readonly ClaimExpression ResearchAndDevelopment = ClaimExpression.Requires("GARSALIN", "rd");
        public static readonly ClaimExpression ForceRandomFont = ClaimExpression.Requires("GARSALIN", "randomfont");
    }
}
