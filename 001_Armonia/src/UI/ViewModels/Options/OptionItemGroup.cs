namespace Armonia.UI.ViewModels.Options
{
    using System;
    using Armonia.UI.Options;
    using Armonia.UI.Shell;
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

        /// <summary>False while the application is locked, for a group disabled on lock.</summary>
        public bool IsEnabled => !IsDisabledOnLock || !IoC.Get<IShell>().LockUserInteraction;

        public BindableCollection<IOptionItem> Items { get; } = new BindableCollection<IOptionItem>();

        protected override void OnActivate()
        {
            base.OnActivate();
            NotifyOfPropertyChange(() => IsEnabled);
        }
    }
}
