namespace Armonia.UI.ContextMenu
{
    /// <summary>
    /// Data of the event raised when a context menu is hidden or closed.
    /// </summary>
    public class ContextMenuDeactivatedEventArgs : ContextMenuEventArgs
    {
        public ContextMenuDeactivatedEventArgs(IHaveContextMenu provider, IContextMenu contextMenu, object context, bool wasClosed)
            : base(provider, contextMenu, context)
        {
        }
    }
}
