namespace Armonia.UI.ViewModels.Options
{
    /// <summary>
    /// Option item with the disclaimer of the FFmpeg audio converter.
    /// </summary>
    public class FFmpegDisclaimerOptionItem : OptionItem
    {
    }
}
