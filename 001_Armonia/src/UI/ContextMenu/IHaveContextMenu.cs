namespace Armonia.UI.ContextMenu
{
    /// <summary>
    /// A view model that builds a context menu for its view.
    /// </summary>
    public interface IHaveContextMenu
    {
        /// <summary>Builds the menu; null shows none.</summary>
        IContextMenu CreateContextMenu(object context);
    }
}
