namespace Armonia.UI.ContextMenu
{
    using System;

    /// <summary>
    /// Data of the context menu service's events.
    /// </summary>
    public class ContextMenuEventArgs : EventArgs
    {
        public ContextMenuEventArgs(IHaveContextMenu provider, IContextMenu contextMenu, object context)
        {
        }
    }
}
