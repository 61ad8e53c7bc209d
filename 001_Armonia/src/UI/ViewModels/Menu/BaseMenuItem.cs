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
        private Visibility m_visibility = Visibility.Visible;

        #endregion

        public string DisplayName
        {
            get => m_displayName;
            set { m_displayName = value; NotifyOfPropertyChange(() => DisplayName); }
        }

        /// <summary>Icon of the item; null for none.</summary>
        public object Icon { get; set; }

        public Visibility Visibility
        {
            get => m_visibility;
            set { m_visibility = value; NotifyOfPropertyChange(() => Visibility); }
        }

        public BindableCollection<IMenuItem> Items { get; } = new BindableCollection<IMenuItem>();
    }
}
