namespace Armonia.UI.Views.About
{
    /// <summary>
    /// View of the about box.
    /// </summary>
    public partial class AboutBox
    {
        public AboutBox()
        {
            InitializeComponent();
        }
    }
}
