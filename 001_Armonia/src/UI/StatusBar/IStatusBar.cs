namespace Armonia.UI.StatusBar
{
    using Armonia.UI.ViewModels.StatusBar;
    using Caliburn.Micro;

    /// <summary>
    /// The shell's status bar.
    /// </summary>
    public interface IStatusBar
    {
        /// <summary>The groups of items shown.</summary>
        BindableCollection<StatusBarItemGroup> Groups { get; }
    }
}
