namespace Armonia.UI.ContextMenu
{
    /// <summary>
    /// A view model that routes its context menus through its own service.
    /// </summary>
    public interface IContextMenuServiceAware
    {
        /// <summary>The service to use; null uses the shared one.</summary>
        IContextMenuService Service { get; }
    }
}
