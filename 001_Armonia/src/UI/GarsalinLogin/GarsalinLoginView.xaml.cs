namespace Armonia.UI.GarsalinLogin
{
    /// <summary>
    /// View of the vendor account login box.
    /// </summary>
    public partial class GarsalinLoginView
    {
        public GarsalinLoginView()
        {
            InitializeComponent();
        }
    }
}
