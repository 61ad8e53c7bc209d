namespace Armonia.UI.VersionsBox
{
    /// <summary>
    /// View of the project versions box.
    /// </summary>
    public partial class ProjectVersionsBoxView
    {
        public ProjectVersionsBoxView()
        {
            InitializeComponent();
        }
    }
}
