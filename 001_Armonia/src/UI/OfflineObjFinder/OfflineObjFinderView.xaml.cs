namespace Armonia.UI.OfflineObjFinder
{
    /// <summary>
    /// View of the finder of offline objects.
    /// </summary>
    public partial class OfflineObjFinderView
    {
        public OfflineObjFinderView()
        {
            InitializeComponent();
        }
    }
}
