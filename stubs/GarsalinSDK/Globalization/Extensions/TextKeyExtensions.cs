// Stand-in for the vendor SDK's text key helpers.
using System.Globalization;

namespace GarsalinSDK.Globalization.Extensions
{
    public static class TextKeyExtensions
    {
        /// <summary>
        /// The text of the key in the current UI culture.
        /// </summary>
        public static string GetString(this TextKey key)
        {
            return LocalizationManager.GetResource<string>(key, CultureInfo.CurrentUICulture);
        }
    }
}
