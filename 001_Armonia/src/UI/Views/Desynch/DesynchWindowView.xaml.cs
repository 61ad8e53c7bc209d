namespace Armonia.UI.Views.Desynch
{
    /// <summary>
    /// View of the desynchronization window.
    /// </summary>
    public partial class DesynchWindowView
    {
        public DesynchWindowView()
        {
            InitializeComponent();
        }
    }
}
