namespace Armonia.UI.Menu
{
    using Caliburn.Micro;

    /// <summary>
    /// An item of a menu or context menu.
    /// </summary>
    public interface IMenuItem : IHaveDisplayName
    {
        /// <summary>The sub items.</summary>
        BindableCollection<IMenuItem> Items { get; }
    }
}
