namespace Armonia.UI.AcceptLicenseBox
{
    /// <summary>
    /// View of the accept-new-licence box.
    /// </summary>
    public partial class AcceptLicenseBoxView
    {
        public AcceptLicenseBoxView()
        {
            InitializeComponent();
        }
    }
}
