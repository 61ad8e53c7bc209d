// Stand-in for the vendor SDK's dispatcher extensions (the WPF-bound part).
using System.Globalization;
using System.Windows.Threading;
using GarsalinSDK.Globalization.Interfaces;
using GarsalinSDK.MVVM.Windows.Extensions;

namespace GarsalinSDK.Extensions
{
    /// <summary>Extension helpers for WPF dispatchers.</summary>
    public static class DispatcherExtensions
    {
        /// <summary>
        /// Gives the dispatcher thread the culture of the host now and on every change, and then refreshes the
        /// localized view-model texts.
        /// </summary>
        public static void SyncWithCultureHost(this Dispatcher dispatcher, ICultureHost cultureHost)
        {
            void apply(CultureInfo culture)
            {
                dispatcher.Thread.CurrentCulture = culture;
                dispatcher.Thread.CurrentUICulture = culture;
                CultureInfo.DefaultThreadCurrentCulture = culture;
                CultureInfo.DefaultThreadCurrentUICulture = culture;
            }

            apply(cultureHost.Culture);
            cultureHost.CultureChanged += (s, e) => dispatcher.BeginInvoke(() =>
            {
                apply(e.NewValue);
                LocalizationExtensions.RefreshLocalized();
            });
        }
    }
}
