namespace Armonia.UI.Views.Options
{
    /// <summary>
    /// View of the local server options.
    /// </summary>
    public partial class GarsalinArmoniaPlusServerManagementView
    {
        public GarsalinArmoniaPlusServerManagementView()
        {
            InitializeComponent();
        }
    }
}
