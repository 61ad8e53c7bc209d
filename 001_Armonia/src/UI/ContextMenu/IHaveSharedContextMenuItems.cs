namespace Armonia.UI.ContextMenu
{
    using System.Collections.Generic;
    using Armonia.UI.Menu;

    /// <summary>
    /// A parent view model whose items are appended to the context menus of its children.
    /// </summary>
    public interface IHaveSharedContextMenuItems
    {
        /// <summary>Builds the shared items.</summary>
        IEnumerable<IMenuItem> CreateSharedContextMenuItems(object context);

        /// <summary>True stops the parents above this one from adding their items.</summary>
        bool BreaksContextMenuItemsSharing { get; }
    }
}
