namespace Armonia.UI.ContextMenu
{
    /// <summary>
    /// Shows the context menus that view models build for their views.
    /// </summary>
    public interface IContextMenuService
    {
        /// <summary>Makes <paramref name="view"/> open the menu that <paramref name="provider"/> builds.</summary>
        void Bind(IHaveContextMenu provider, object view, object context);
    }
}
