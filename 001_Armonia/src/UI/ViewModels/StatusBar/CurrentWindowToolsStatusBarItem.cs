namespace Armonia.UI.ViewModels.StatusBar
{
    using System;

    /// <summary>
    /// Status bar item that shows the tools of the current window.
    /// </summary>
    public class CurrentWindowToolsStatusBarItem : StatusBarItem
    {
        #region Fields

        private object m_currentWindowToolsViewModel;

        #endregion

        public CurrentWindowToolsStatusBarItem(Guid id)
            : base(id)
        {
        }

        /// <summary>View model of the tools shown; null shows none.</summary>
        public object CurrentWindowToolsViewModel
        {
            get => m_currentWindowToolsViewModel;
            set { m_currentWindowToolsViewModel = value; NotifyOfPropertyChange(() => CurrentWindowToolsViewModel); }
        }
    }
}
