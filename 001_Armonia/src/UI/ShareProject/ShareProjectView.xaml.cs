namespace Armonia.UI.ShareProject
{
    /// <summary>
    /// View of the share-project box.
    /// </summary>
    public partial class ShareProjectView
    {
        public ShareProjectView()
        {
            InitializeComponent();
        }
    }
}
