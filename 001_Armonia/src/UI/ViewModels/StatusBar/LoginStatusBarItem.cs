namespace Armonia.UI.ViewModels.StatusBar
{
    using System;

    /// <summary>
    /// Status bar item of the access-manager user.
    /// </summary>
    public class LoginStatusBarItem : StatusBarItem
    {
        #region Fields

        private string m_userName;
        private bool m_canLogin;

        #endregion

        /// <summary>Raised when the user asks to log in.</summary>
        public event EventHandler OnLoginRequested;

        public LoginStatusBarItem(Guid id)
            : base(id)
        {
        }

        /// <summary>Name of the logged user.</summary>
        public string UserName
        {
            get => m_userName;
            set { m_userName = value; NotifyOfPropertyChange(() => UserName); }
        }

        /// <summary>Whether a login can be requested.</summary>
        public bool CanLogin
        {
            get => m_canLogin;
            set { m_canLogin = value; NotifyOfPropertyChange(() => CanLogin); }
        }

        /// <summary>Asks the shell for a login; bound to the item's button.</summary>
        public void Login()
        {
            OnLoginRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
