namespace Armonia.UI.Views.Workspace
{
    /// <summary>
    /// View of the workspace.
    /// </summary>
    public partial class Workspace
    {
        public Workspace()
        {
            InitializeComponent();
        }
    }
}
