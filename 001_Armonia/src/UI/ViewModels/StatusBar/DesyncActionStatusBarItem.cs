namespace Armonia.UI.ViewModels.StatusBar
{
    using System;

    /// <summary>
    /// Status bar item of the current desynchronization behaviour.
    /// </summary>
    public class DesyncActionStatusBarItem : StatusBarItem
    {
        #region Fields

        private bool m_showMessage;
        private string m_message;

        #endregion

        public DesyncActionStatusBarItem(Guid id)
            : base(id)
        {
        }

        /// <summary>Whether the message is shown.</summary>
        public bool ShowMessage
        {
            get => m_showMessage;
            set { m_showMessage = value; NotifyOfPropertyChange(() => ShowMessage); }
        }

        /// <summary>Text of the behaviour.</summary>
        public string Message
        {
            get => m_message;
            set { m_message = value; NotifyOfPropertyChange(() => Message); }
        }
    }
}
