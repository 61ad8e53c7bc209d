namespace Armonia.UI.Views.Options
{
    /// <summary>
    /// View of the options pane.
    /// </summary>
    public partial class OptionsPaneView
    {
        public OptionsPaneView()
        {
            InitializeComponent();
        }
    }
}
