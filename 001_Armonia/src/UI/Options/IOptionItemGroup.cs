namespace Armonia.UI.Options
{
    using System;
    using Caliburn.Micro;

    /// <summary>
    /// A group of the options pane.
    /// </summary>
    public interface IOptionItemGroup : IScreen
    {
        /// <summary>Identifier of the group.</summary>
        Guid Id { get; }

        /// <summary>The items of the group.</summary>
        BindableCollection<IOptionItem> Items { get; }
    }
}
