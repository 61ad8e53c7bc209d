// Stand-in for the vendor SDK's choice of what a look-up gives for a missing key.
namespace GarsalinSDK.Globalization
{
    public enum MissingLocalizationPolicy
    {
        /// <summary>The fallback value passed with the look-up.</summary>
        Default,
    }
}
