namespace Armonia.UI.Views.StatusBar
{
    /// <summary>
    /// View of the status bar.
    /// </summary>
    public partial class StatusBar
    {
        public StatusBar()
        {
            InitializeComponent();
        }
    }
}
