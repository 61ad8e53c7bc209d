namespace Armonia.UI.ViewModels.Options
{
    using System;
    using System.Linq;
    using Armonia.UI.Options;
    using Caliburn.Micro;

    /// <summary>
    /// Base of the options pane: its groups, one shown at a time; Apply writes every item.
    /// </summary>
    public class OptionsPane : ArmoniaConductor<IOptionItemGroup>, IOptionsPane
    {
        public OptionsPane(Guid id)
        {
        }

        /// <summary>Every group, whether shown or not.</summary>
        public BindableCollection<IOptionItemGroup> Groups { get; } = new BindableCollection<IOptionItemGroup>();

        public void ActivateGroup(Guid groupId)
        {
            var group = Groups.FirstOrDefault(x => x.Id == groupId);
            if (group != null)
                ActivateItem(group);
        }

        /// <summary>Writes the options of every item and closes the pane.</summary>
        public void Apply()
        {
            foreach (var item in Groups.SelectMany(x => x.Items).OfType<OptionItem>())
                item.WriteOption();

            TryClose(true);
        }

        /// <summary>Closes the pane; the items are read again on the next opening.</summary>
        public void Cancel()
        {
            TryClose(false);
        }
    }
}
