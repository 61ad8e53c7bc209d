namespace Armonia.UI.AutoUpdateBox
{
    /// <summary>
    /// View of the new-version box.
    /// </summary>
    public partial class AutoUpdateMessageBoxView
    {
        public AutoUpdateMessageBoxView()
        {
            InitializeComponent();
        }
    }
}
