namespace Armonia.UI.Views.Options
{
    /// <summary>
    /// View of the options group.
    /// </summary>
    public partial class OptionItemGroupView
    {
        public OptionItemGroupView()
        {
            InitializeComponent();
        }
    }
}
