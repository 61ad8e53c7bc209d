namespace Armonia.UI.ViewModels.AccessManagerLogin
{
    #region Using Directives

    using Armonia.UI.AccessManagerLogin;
    using GarsalinSDK.Audio.Projects.Interfaces;
    using GarsalinSDK.MVVM.Windows;
    using GarsalinSDK.Security;

    #endregion Using Directives

    /// <summary>
    /// Base of the access-manager login screen: logs a user of the access manager in.
    /// </summary>
    public class AccessManagerLogin : ArmoniaScreen, IAccessManagerLogin
    {
        #region Fields

        private readonly ShowMessageBox m_showMessageBox;
        private string m_userName;

        #endregion

        public AccessManagerLogin(IArmoniaHostApplication host, IAudioSystemManagementService managementService, ShowMessageBox showMessageBoxCallback)
        {
            m_showMessageBox = showMessageBoxCallback;
            DisplayName = "Login";
        }

        #region Properties

        public string UserName
        {
            get => m_userName;
            set { m_userName = value; NotifyOfPropertyChange(() => UserName); }
        }

        public string Password { get; set; }

        #endregion

        /// <summary>Logs the user in; the box closes on success and tells the user otherwise.</summary>
        public void Login()
        {
            if (AccessManager.Instance.Login(UserName, Password))
                TryClose(true);
            else
                m_showMessageBox("Wrong user name or password.", DisplayName);
        }

        public void Cancel()
        {
            TryClose(false);
        }
    }
}
