namespace Armonia.UI.ViewModels.StatusBar
{
    using System;
    using Armonia.UI.StatusBar;
    using Caliburn.Micro;

    /// <summary>
    /// Base of the status bar.
    /// </summary>
    public class StatusBar : PropertyChangedBase, IStatusBar
    {
        public StatusBar(Guid id)
        {
            Id = id;
        }

        /// <summary>Identifier of the status bar.</summary>
        public Guid Id { get; }

        public BindableCollection<StatusBarItemGroup> Groups { get; } = new BindableCollection<StatusBarItemGroup>();
    }
}
