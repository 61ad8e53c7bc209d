/*
 * Drives the splash screen shown while the application starts; MEF exports it as ISplashScreen and
 * creates a new instance for each import. The constructor fills the display texts from the host's
 * product information. OnInitialize subscribes to plugin events and then starts a background task.
 * That task logs in, discovers plugins while the event handlers update the secondary message,
 * activates the saved skin on the UI thread and closes the splash. The event handlers are removed
 * on both the success and the error path before the splash closes.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using Armonia.Common;
using Armonia.Common.Localization;
using Armonia.Model;
using Armonia.UI;
using Armonia.UI.SplashScreen;
using Armonia.UI.ViewModels.Localization;
using Caliburn.Micro;
using GarsalinSDK.Diagnostics.Logging;
using LogManager = GarsalinSDK.Diagnostics.Logging.LogManager;
using GarsalinSDK.Extensions;
using GarsalinSDK.Globalization;
using GarsalinSDK.MVVM.Windows.Extensions;
using GarsalinSDK.Plugins;
using GarsalinSDK.Utilities;
using GarsalinSDK.Windows.Skinning;
using GarsalinSDK.WebSDK.OAuth;
using GarsalinSDK.WebSDK.OAuth.Interfaces;

namespace Armonia.SplashScreen
{
    [Export(typeof(ISplashScreen))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class ViewModel : UI.ViewModels.SplashScreen.SplashScreen
    {
        /// <summary>
        /// Kept for the plugin directory and settings read later on the background task.
        /// </summary>
        private readonly Host m_Host;

        [ImportingConstructor]
        public ViewModel(Host host)
            : base(host)
        {
            m_Host = host;
            var info = host.Info;
            DisplayName = info.Name;
            ApplicationState = info.VersionSuffix.Trim();
            this.SetLocalized(x => x.ApplicationVersion, TextKeysArmoniaVm.WindowSplashVersionFormat, null, info.Version.ToString(3), String.Empty); //SETTEXT
            this.SetLocalized(x => x.ApplicationRevision, TextKeysArmoniaVm.WindowSplashRevisionFormat, null, info.Version.Revision); //SETTEXT
            this.SetLocalized<ViewModel, string>(x => x.ApplicationDescription, TextKeysArmoniaVm.WindowSplash_ProAudioSuite); //SETTEXT
            this.SetLocalized<ViewModel, string>(x => x.Disclaimer, TextKeysArmoniaVm.WindowSplashDescription); //SETTEXT
            if (info.CopyrightStartDate.Year == info.CopyrightEndDate.Year)
                this.SetLocalized(x => x.Copyright, TextKeysArmoniaVm.WindowSplashCopyrightSameDateFormat, null, CompanyName, info.CopyrightStartDate.Year); // SETTEXT
            else
                this.SetLocalized(x => x.Copyright, TextKeysArmoniaVm.WindowSplashCopyrightFormat, null, CompanyName, info.CopyrightStartDate.Year, info.CopyrightEndDate.Year); // SETTEXT
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Subscribed before the task starts, so events raised during FindPlugins reach the
            // handlers and update the secondary message.
            PluginManager.PluginFound += OnPluginFound;
            PluginManager.PluginActivated += OnPluginActivated;
            // Runs on a thread-pool task so login and plugin discovery do not block the UI thread.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // A failed login is logged and plugin loading still starts.
                try
                {
                    PIoC.Get<ILoginManager>().Login(false, CancellationToken.None);
                }
                catch (Exception ex)
                {
                    LogManager.WriteError("Error while logging in " + Environment.NewLine + ex);
                }

                // Load the valid plugins
                try
                {
                    // The culture is read once and used for both the loading and the loaded
                    // message.
                    var culture = this.GetCurrentCulture();

                    LogManager.WriteTrace("Plugin discovery started");

                    this.SetLocalized(x => x.PrimaryMessage, TextKeysArmoniaCommon.WindowSplashPluginsLoading, culture);
                    // ToArray makes discovery run to completion, and its length is the count shown
                    // in the loaded message; the out value is discarded.
                    var pluginFound = PluginManager.FindPlugins<Plugin>(m_Host.PluginsDirectory, out _).ToArray().Length;
                    this.SetLocalized(x => x.PrimaryMessage, TextKeysArmoniaCommon.WindowSplashPluginsLoaded, culture, pluginFound);
                    this.SetLocalized(x => x.SecondaryMessage, () => String.Empty); // SETTEXT

                    // These handlers are removed here on success, and in the handler below after an
                    // error.
                    PluginManager.PluginFound -= OnPluginFound;
                    PluginManager.PluginActivated -= OnPluginActivated;

                    // The saved skin is matched by exact name; if none matches, the current skin
                    // stays active. Activation is sent to the UI thread because this code runs on
                    // the background task.
                    var currentSkin = SkinManager.Skins.FirstOrDefault(x => x.Name.Equals(m_Host.Settings.Data.CurrentSkin));
                    if (currentSkin is not null)
                        Execute.OnUIThread(() => SkinManager.Activate(currentSkin));

                    LogManager.WriteTrace($"Plugins found {pluginFound}");
                    // The splash closes when loading succeeds; after an error the error is logged
                    // and the splash closes too, so the start goes on.
                    TryClose();
                }
                catch (Exception ex)
                {
                    LogManager.WriteError("Error while retrieving plugins " + Environment.NewLine + ex);
                    PluginManager.PluginFound -= OnPluginFound;
                    PluginManager.PluginActivated -= OnPluginActivated;
                    TryClose();
                }
            });
        }

        private void OnPluginActivated(Object sender, PluginActivatedEventArgs e)
        {
            // Shows the activated plugin's name and version as the secondary message, replacing
            // the found message for the same plugin.
            this.SetLocalized(x => x.SecondaryMessage, TextKeysArmoniaCommon.PluginActivatedFormat, this.GetCurrentCulture(), e.Token.Name, e.Token.Version);
        }

        private void OnPluginFound(Object sender, PluginFoundEventArgs e)
        {
            this.SetLocalized(x => x.SecondaryMessage, TextKeysArmoniaCommon.PluginFoundFormat, this.GetCurrentCulture(), e.Token.Name, e.Token.Version);
        }
    }
}
