namespace Armonia.UI.ViewModels.Options
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Armonia.Model;
    using Caliburn.Micro;
    using GarsalinSDK.Audio.Projects.Interfaces;
    using GarsalinSDK.Globalization.Interfaces;
    using GarsalinSDK.Interfaces;

    #endregion Using Directives

    /// <summary>
    /// General options: the language of the application and the automatic saves.
    /// </summary>
    public class GeneralOptionTab : OptionItem
    {
        private CultureInfo m_selectedCulture;
        private int m_autoSavesDelay;
        private int m_autoSavesMaxFiles;

        /// <summary>
        /// Culture chosen while the audio system was busy; it is applied when the application
        /// closes.
        /// </summary>
        public static CultureInfo NewCultureInfoPending { get; private set; }

        /// <summary>The cultures the application is translated into, and the default culture.</summary>
        public List<CultureInfo> AvailableCultures { get; } = IoC.Get<IApplicationInfo>().GetAvailableLocalizations().Append(IoC.Get<ICultureHost>().DefaultCulture).Distinct().ToList();

        public CultureInfo SelectedCulture
        {
            get => m_selectedCulture;
            set { m_selectedCulture = value; NotifyOfPropertyChange(() => SelectedCulture); }
        }

        /// <summary>Minutes between two automatic saves; stored in the settings.</summary>
        public int AutoSavesDelay
        {
            get => m_autoSavesDelay;
            set { m_autoSavesDelay = value; NotifyOfPropertyChange(() => AutoSavesDelay); }
        }

        /// <summary>Automatic saves kept per project; zero or less keeps them all.</summary>
        public int AutoSavesMaxFiles
        {
            get => m_autoSavesMaxFiles;
            set { m_autoSavesMaxFiles = value; NotifyOfPropertyChange(() => AutoSavesMaxFiles); }
        }

        public override void ReadOption()
        {
            SelectedCulture = IoC.Get<ICultureHost>().Culture;
            var host = IoC.Get<Host>();
            AutoSavesDelay = host.AutoSavesDelay;
            AutoSavesMaxFiles = host.AutoSavesMaxFiles;
        }

        public override void WriteOption()
        {
            var host = IoC.Get<Host>();
            host.AutoSavesDelay = AutoSavesDelay;
            host.AutoSavesMaxFiles = AutoSavesMaxFiles;
            ChangeCulture(SelectedCulture, true);
        }

        /// <summary>
        /// Changes the culture of the application. With <paramref name="checkBusy"/> the change
        /// waits in <see cref="NewCultureInfoPending"/> while the audio system is busy, and false
        /// is returned; otherwise the culture is applied (and stored for the next start).
        /// </summary>
        public static bool ChangeCulture(CultureInfo culture, bool checkBusy)
        {
            if (culture == null)
                return false;

            if (checkBusy && IoC.Get<IAudioSystemManagementService>().CheckSystemIsBusy(true))
            {
                NewCultureInfoPending = culture;
                return false;
            }

            NewCultureInfoPending = null;
            Execute.OnUIThread(() => IoC.Get<ICultureHost>().Culture = culture);
            return true;
        }
    }
}
