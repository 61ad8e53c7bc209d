namespace Armonia.UI.ViewModels.Options
{
    using System;
    using Armonia.UI.Options;
    using Caliburn.Micro;

    /// <summary>
    /// A group of the options pane.
    /// </summary>
    public class OptionItemGroup : ArmoniaScreen, IOptionItemGroup
    {
        public OptionItemGroup(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }

        /// <summary>Order of the group in the pane, lowest first.</summary>
        public int Priority { get; set; }

        /// <summary>Whether the group is disabled while the application is locked.</summary>
        public bool IsDisabledOnLock { get; set; }

        public BindableCollection<IOptionItem> Items { get; } = new BindableCollection<IOptionItem>();
    }
}
