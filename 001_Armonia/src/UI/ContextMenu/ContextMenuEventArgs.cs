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
            Provider = provider;
            ContextMenu = contextMenu;
            Context = context;
        }

        /// <summary>The view model that built the menu.</summary>
        public IHaveContextMenu Provider { get; }

        public IContextMenu ContextMenu { get; }

        public object Context { get; }
    }
}
