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
            Id = id;
        }

        /// <summary>Identifier of the menu.</summary>
        public Guid Id { get; }

        public BindableCollection<IMenuItem> Items { get; } = new BindableCollection<IMenuItem>();
    }
}
