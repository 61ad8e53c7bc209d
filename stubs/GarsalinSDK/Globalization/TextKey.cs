// Stand-in for the vendor SDK's text key: one resource key within a localization source.
namespace GarsalinSDK.Globalization
{
    public class TextKey
    {
        public TextKey(LocalizationSource localizationSource, string key)
        {
            LocalizationSource = localizationSource;
            Key = key;
        }

        public LocalizationSource LocalizationSource { get; }

        public string Key { get; }

        /// <summary>
        /// The text of the key in the current UI culture.
        /// </summary>
        public string GetString() => LocalizationManager.GetResource<string>(this);
    }
}
