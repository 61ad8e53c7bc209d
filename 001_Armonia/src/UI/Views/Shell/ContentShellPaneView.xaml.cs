namespace Armonia.UI.Views.Shell
{
    /// <summary>
    /// View of the panes that show a view model.
    /// </summary>
    public partial class ContentShellPaneView
    {
        public ContentShellPaneView()
        {
            InitializeComponent();
        }
    }
}
