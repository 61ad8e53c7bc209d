namespace Armonia.UI.ViewModels.Options
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Caliburn.Micro;
    using GarsalinSDK.Audio.Projects.Interfaces;
    using GarsalinSDK.Globalization.Interfaces;
    using GarsalinSDK.Interfaces;

    #endregion Using Directives

    /// <summary>
    /// General options: the language of the application.
    /// </summary>
    public class GeneralOptionTab : OptionItem
    {
        private CultureInfo m_selectedCulture;

        /// <summary>
        /// Culture chosen while the audio system was busy; it is applied when the application
        /// closes.
        /// </summary>
        public static CultureInfo NewCultureInfoPending { get; private set; }

        /// <summary>The cultures the application is translated into.</summary>
        public List<CultureInfo> AvailableCultures { get; } = IoC.Get<IApplicationInfo>().GetAvailableLocalizations().Distinct().ToList();

        public CultureInfo SelectedCulture
        {
            get => m_selectedCulture;
            set { m_selectedCulture = value; NotifyOfPropertyChange(() => SelectedCulture); }
        }

        public override void ReadOption()
        {
            SelectedCulture = IoC.Get<ICultureHost>().Culture;
        }

        public override void WriteOption()
        {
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
