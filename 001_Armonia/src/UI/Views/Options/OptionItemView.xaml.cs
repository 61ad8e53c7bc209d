namespace Armonia.UI.Views.Options
{
    /// <summary>
    /// View of the option items that have no view of their own.
    /// </summary>
    public partial class OptionItemView
    {
        public OptionItemView()
        {
            InitializeComponent();
        }
    }
}
