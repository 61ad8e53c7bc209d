namespace Armonia.UI.Views.Options
{
    /// <summary>
    /// View of the SpeakerMate options.
    /// </summary>
    public partial class SpeakerMateOptionItemView
    {
        public SpeakerMateOptionItemView()
        {
            InitializeComponent();
        }
    }
}
