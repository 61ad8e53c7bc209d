// Stand-in for the vendor SDK's localisation look-up: reads a key from its source's resources.
using System.Globalization;
using System.Resources;

namespace GarsalinSDK.Globalization
{
    public static class LocalizationManager
    {
        /// <summary>
        /// The resource <paramref name="key"/> of <paramref name="source"/> in <paramref name="culture"/>
        /// (the UI culture when null); a missing string resource gives the key itself.
        /// </summary>
        public static T GetResource<T>(LocalizationSource source, string key, CultureInfo culture = null)
        {
            object value = Find(source, key, culture);
            if (value == null && typeof(T) == typeof(string))
                value = key;
            return value is T result ? result : default;
        }

        /// <summary>
        /// The resource <paramref name="key"/> of <paramref name="source"/> in the UI culture, or
        /// <paramref name="fallback"/> when there is none.
        /// </summary>
        public static T GetResource<T>(LocalizationSource source, string key, MissingLocalizationPolicy policy, T fallback)
        {
            return Find(source, key, null) is T result ? result : fallback;
        }

        public static string GetResource(TextKey key, CultureInfo culture = null)
        {
            return GetResource<string>(key, culture);
        }

        public static T GetResource<T>(TextKey key, CultureInfo culture = null)
        {
            return GetResource<T>(key.LocalizationSource, key.Key, culture);
        }

        private static object Find(LocalizationSource source, string key, CultureInfo culture)
        {
            if (source?.ResourceManager == null || key == null)
                return null;
            try
            {
                return source.ResourceManager.GetObject(key, culture ?? CultureInfo.CurrentUICulture);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }
    }
}
