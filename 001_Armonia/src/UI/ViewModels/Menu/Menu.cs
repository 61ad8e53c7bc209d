/*
 * A base menu holding a bindable list of menu items, for the program's menus to fill.
 */
namespace Armonia.UI.ViewModels.Menu
{
    using System;
    using Armonia.UI.Menu;
    using Caliburn.Micro;

    /// <summary>
    /// Base of the program's menus.
    /// </summary>
    public class Menu : PropertyChangedBase, IMenu
    {
        public Menu(Guid id)
        {
        }

        /// <summary>
        /// Get-only, so views bind to this one collection and see items as they are added or
        /// removed.
        /// </summary>
        public BindableCollection<IMenuItem> Items { get; } = new BindableCollection<IMenuItem>();
    }
}
