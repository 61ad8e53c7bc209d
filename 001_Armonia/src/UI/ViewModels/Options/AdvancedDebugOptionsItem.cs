namespace Armonia.UI.ViewModels.Options
{
    /// <summary>
    /// Option item of the debug settings (debug builds only).
    /// </summary>
    public class AdvancedDebugOptionsItem : OptionItem
    {
    }
}
