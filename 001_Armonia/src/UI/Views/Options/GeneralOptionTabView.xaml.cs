namespace Armonia.UI.Views.Options
{
    /// <summary>
    /// View of the general options.
    /// </summary>
    public partial class GeneralOptionTabView
    {
        public GeneralOptionTabView()
        {
            InitializeComponent();
        }
    }
}
