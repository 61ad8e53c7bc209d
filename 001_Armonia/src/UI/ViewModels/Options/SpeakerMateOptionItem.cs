namespace Armonia.UI.ViewModels.Options
{
    /// <summary>
    /// Option item of the SpeakerMate settings.
    /// </summary>
    public class SpeakerMateOptionItem : OptionItem
    {
    }
}
