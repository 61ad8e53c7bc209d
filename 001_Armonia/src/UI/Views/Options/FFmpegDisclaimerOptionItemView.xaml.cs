namespace Armonia.UI.Views.Options
{
    /// <summary>
    /// View of the audio converter options.
    /// </summary>
    public partial class FFmpegDisclaimerOptionItemView
    {
        public FFmpegDisclaimerOptionItemView()
        {
            InitializeComponent();
        }
    }
}
