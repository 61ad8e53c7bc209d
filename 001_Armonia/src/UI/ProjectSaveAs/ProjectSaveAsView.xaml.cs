namespace Armonia.UI.ProjectSaveAs
{
    /// <summary>
    /// View of the saving-project box.
    /// </summary>
    public partial class ProjectSaveAsView
    {
        public ProjectSaveAsView()
        {
            InitializeComponent();
        }
    }
}
