/*
 * Status bar view model whose only state is Groups, a bindable collection of item groups that
 * starts empty and can't be replaced.
 */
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
        }

        public BindableCollection<StatusBarItemGroup> Groups { get; } = new BindableCollection<StatusBarItemGroup>();
    }
}
