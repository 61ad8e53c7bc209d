// Stand-in for the vendor SDK's localisation service contract.
using System.Globalization;

namespace GarsalinSDK.Globalization.Interfaces
{
    public interface ILocalizationService
    {
        T GetResource<T>(LocalizationSource source, string key, CultureInfo culture = null);

        T GetResource<T>(TextKey k, CultureInfo culture = null);
    }
}
