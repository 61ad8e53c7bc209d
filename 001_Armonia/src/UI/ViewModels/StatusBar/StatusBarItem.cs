namespace Armonia.UI.ViewModels.StatusBar
{
    using System;
    using Caliburn.Micro;
    using GarsalinSDK.MVVM.Enums;

    /// <summary>
    /// Base of the status bar items: docked left or right, ordered by priority (higher first).
    /// </summary>
    public class StatusBarItem : PropertyChangedBase
    {
        #region Fields

        private int m_priority;
        private DockSide m_dockSide;

        #endregion

        public StatusBarItem(Guid id)
        {
        }

        public int Priority
        {
            get => m_priority;
            set { m_priority = value; NotifyOfPropertyChange(() => Priority); }
        }

        public DockSide DockSide
        {
            get => m_dockSide;
            set { m_dockSide = value; NotifyOfPropertyChange(() => DockSide); }
        }
    }
}
