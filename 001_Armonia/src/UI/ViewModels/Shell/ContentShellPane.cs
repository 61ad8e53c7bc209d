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
            : this(viewModel, Guid.NewGuid())
        {
        }

        /// <param name="guid">Identifier of the pane; the shell finds a pane again by it.</param>
        protected ContentShellPane(object viewModel, Guid guid)
            : base(guid)
        {
            Content = viewModel;
            DisplayName = (viewModel as IHaveDisplayName)?.DisplayName;
        }

        /// <summary>The view model shown.</summary>
        public object Content { get; }
    }
}
