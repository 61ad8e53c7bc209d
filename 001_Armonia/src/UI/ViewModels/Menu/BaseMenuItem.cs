namespace Armonia.UI.ViewModels.Menu
{
    using System.Windows;
    using Armonia.UI.Menu;
    using Caliburn.Micro;

    /// <summary>
    /// Base of the menu item view models: a text, an icon, a visibility and sub items.
    /// </summary>
    public class BaseMenuItem : PropertyChangedBase, IMenuItem
    {
        #region Fields

        private string m_displayName;
        private object m_icon;
        private Visibility m_visibility = Visibility.Visible;

        #endregion

        public string DisplayName
        {
            get => m_displayName;
            set { m_displayName = value; NotifyOfPropertyChange(() => DisplayName); }
        }

        /// <summary>Icon shown beside the text; null shows none.</summary>
        public object Icon
        {
            get => m_icon;
            set { m_icon = value; NotifyOfPropertyChange(() => Icon); }
        }

        public Visibility Visibility
        {
            get => m_visibility;
            set { m_visibility = value; NotifyOfPropertyChange(() => Visibility); }
        }

        public BindableCollection<IMenuItem> Items { get; } = new BindableCollection<IMenuItem>();
    }
}
