namespace Armonia.UI.ContextMenu
{
    using System;
    using Armonia.UI.Menu;
    using Caliburn.Micro;

    /// <summary>
    /// A context menu view model, shown as a popup.
    /// </summary>
    public interface IContextMenu : IChild
    {
        /// <summary>Raised when the menu opens.</summary>
        event EventHandler<ActivationEventArgs> Activated;

        /// <summary>Raised when the menu is hidden or closed.</summary>
        event EventHandler<DeactivationEventArgs> Deactivated;

        /// <summary>Whether the items shared by the provider's parents are appended.</summary>
        bool AcceptsSharedItems { get; }

        /// <summary>The items of the menu.</summary>
        BindableCollection<IMenuItem> Items { get; }
    }
}
