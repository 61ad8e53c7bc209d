namespace Armonia.UI.Menu
{
    using Caliburn.Micro;

    /// <summary>
    /// The main menu of the shell.
    /// </summary>
    public interface IMenu
    {
        /// <summary>The top-level items.</summary>
        BindableCollection<IMenuItem> Items { get; }
    }
}
