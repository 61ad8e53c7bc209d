namespace Armonia.UI.Views.Shell
{
    /// <summary>
    /// View of the panes of an entity without a details view model.
    /// </summary>
    public partial class EntityDetailsWrapperShellPaneView
    {
        public EntityDetailsWrapperShellPaneView()
        {
            InitializeComponent();
        }
    }
}
