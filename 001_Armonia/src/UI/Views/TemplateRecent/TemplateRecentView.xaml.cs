namespace Armonia.UI.Views.TemplateRecent
{
    /// <summary>
    /// View of the template and recent projects box.
    /// </summary>
    public partial class TemplateRecentView
    {
        public TemplateRecentView()
        {
            InitializeComponent();
        }
    }
}
