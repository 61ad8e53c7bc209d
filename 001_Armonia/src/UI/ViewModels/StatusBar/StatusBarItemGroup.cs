namespace Armonia.UI.ViewModels.StatusBar
{
    using Caliburn.Micro;

    /// <summary>
    /// A group of status bar items.
    /// </summary>
    public class StatusBarItemGroup : PropertyChangedBase
    {
        public BindableCollection<StatusBarItem> Items { get; } = new BindableCollection<StatusBarItem>();
    }
}
