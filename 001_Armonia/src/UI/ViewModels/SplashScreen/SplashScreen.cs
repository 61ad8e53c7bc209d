/*
 * Holds the texts a start-up splash screen shows: fixed details of the application, a company name
 * taken once from the host, and two progress messages. Each settable text raises a property change
 * when assigned, so a bound view follows the start-up code as it sets them. The company name has
 * no setter and keeps the value read in the constructor.
 */
namespace Armonia.UI.ViewModels.SplashScreen
{
    #region Using Directives

    using Armonia.UI.SplashScreen;
    using GarsalinSDK.MVVM.BaseHostApplication;

    #endregion Using Directives

    /// <summary>
    /// Base of the splash screen: the texts it shows about the application and the progress
    /// messages of the start-up.
    /// </summary>
    public class SplashScreen : ArmoniaScreen, ISplashScreen
    {
        #region Fields

        /// <summary>
        /// Backing fields of the texts below; each stays null until its property is first set.
        /// </summary>
        private string m_applicationState;
        private string m_applicationVersion;
        private string m_applicationRevision;
        private string m_applicationDescription;
        private string m_disclaimer;
        private string m_copyright;
        private string m_primaryMessage;
        private string m_secondaryMessage;

        #endregion

        public SplashScreen(WithPlugins host)
        {
            // Read once from the host's info; the get-only property keeps this value for the
            // screen's lifetime.
            CompanyName = host.Info.Company;
        }

        #region Properties

        /// <summary>Name of the company that makes the application.</summary>
        public string CompanyName { get; }

        /// <summary>State of the release (beta, release candidate...).</summary>
        public string ApplicationState
        {
            get => m_applicationState;
            // The setters here notify on every assignment, even when the value is unchanged.
            set { m_applicationState = value; NotifyOfPropertyChange(() => ApplicationState); }
        }

        public string ApplicationVersion
        {
            get => m_applicationVersion;
            set { m_applicationVersion = value; NotifyOfPropertyChange(() => ApplicationVersion); }
        }

        public string ApplicationRevision
        {
            get => m_applicationRevision;
            set { m_applicationRevision = value; NotifyOfPropertyChange(() => ApplicationRevision); }
        }

        public string ApplicationDescription
        {
            get => m_applicationDescription;
            set { m_applicationDescription = value; NotifyOfPropertyChange(() => ApplicationDescription); }
        }

        public string Disclaimer
        {
            get => m_disclaimer;
            set { m_disclaimer = value; NotifyOfPropertyChange(() => Disclaimer); }
        }

        public string Copyright
        {
            get => m_copyright;
            set { m_copyright = value; NotifyOfPropertyChange(() => Copyright); }
        }

        /// <summary>Current start-up step.</summary>
        public string PrimaryMessage
        {
            get => m_primaryMessage;
            // Setting a new step leaves SecondaryMessage as it was, so the caller resets it when
            // the old detail no longer applies.
            set { m_primaryMessage = value; NotifyOfPropertyChange(() => PrimaryMessage); }
        }

        /// <summary>Detail of the current start-up step.</summary>
        public string SecondaryMessage
        {
            get => m_secondaryMessage;
            set { m_secondaryMessage = value; NotifyOfPropertyChange(() => SecondaryMessage); }
        }

        #endregion
    }
}
