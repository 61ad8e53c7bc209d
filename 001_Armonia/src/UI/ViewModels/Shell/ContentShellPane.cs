namespace Armonia.UI.ViewModels.Shell
{
    using System;
    using Caliburn.Micro;

    /// <summary>
    /// A pane that shows any view model as its content.
    /// </summary>
    public class ContentShellPane : ShellPane
    {
        public ContentShellPane(object viewModel)
            : base(Guid.NewGuid())
        {
            Content = viewModel;
            DisplayName = (viewModel as IHaveDisplayName)?.DisplayName;
        }

        /// <summary>The view model shown.</summary>
        public object Content { get; }
    }
}
