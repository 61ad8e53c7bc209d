/*
 * Forwards resource lookups to LocalizationManager. When no culture is given, the ICultureHost is
 * fetched from IoC on each call and its current culture is used, so a culture change applies to
 * the next lookup.
 */
namespace Armonia.Framework
{
    using System.ComponentModel.Composition;
    using System.Globalization;

    using Caliburn.Micro;

    using GarsalinSDK.Globalization;
    using GarsalinSDK.Globalization.Interfaces;
    using GarsalinSDK.MVVM.Interfaces;

    [Export(typeof(ILocalizationService))]
    public class LocalizationService : ILocalizationService
    {
        #region ILocalizationService Members

        public T GetResource<T>(LocalizationSource source, string key, CultureInfo? culture = null)
        {
            return LocalizationManager.GetResource<T>(source, key, culture ?? IoC.Get<ICultureHost>().Culture);
        }

        public T GetResource<T>(TextKey k, CultureInfo? culture = null)
        {
            return LocalizationManager.GetResource<T>(k, culture ?? IoC.Get<ICultureHost>().Culture);
        }

        #endregion
    }
}
