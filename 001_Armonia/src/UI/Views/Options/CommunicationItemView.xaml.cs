namespace Armonia.UI.Views.Options
{
    /// <summary>
    /// View of the communication options.
    /// </summary>
    public partial class CommunicationItemView
    {
        public CommunicationItemView()
        {
            InitializeComponent();
        }
    }
}
