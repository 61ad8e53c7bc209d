namespace Armonia.UI.AccessManDepre
{
    /// <summary>
    /// View of the access-manager deprecation warning.
    /// </summary>
    public partial class AccessManagerDeprecatedView
    {
        public AccessManagerDeprecatedView()
        {
            InitializeComponent();
        }
    }
}
