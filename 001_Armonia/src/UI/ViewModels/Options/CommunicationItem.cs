namespace Armonia.UI.ViewModels.Options
{
    /// <summary>
    /// Option item of the communication (network) settings.
    /// </summary>
    public class CommunicationItem : OptionItem
    {
    }
}
