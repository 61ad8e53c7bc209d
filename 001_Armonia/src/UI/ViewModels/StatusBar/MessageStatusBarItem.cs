namespace Armonia.UI.ViewModels.StatusBar
{
    using System;

    /// <summary>
    /// Status bar item of the last status message.
    /// </summary>
    public class MessageStatusBarItem : StatusBarItem
    {
        #region Fields

        private string m_message;

        #endregion

        public MessageStatusBarItem(Guid id)
            : base(id)
        {
        }

        /// <summary>Text of the message.</summary>
        public string Message
        {
            get => m_message;
            set { m_message = value; NotifyOfPropertyChange(() => Message); }
        }
    }
}
