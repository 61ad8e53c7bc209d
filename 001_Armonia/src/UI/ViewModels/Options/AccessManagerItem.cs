namespace Armonia.UI.ViewModels.Options
{
    /// <summary>
    /// Option item of the access-manager users.
    /// </summary>
    public class AccessManagerItem : OptionItem
    {
    }
}
