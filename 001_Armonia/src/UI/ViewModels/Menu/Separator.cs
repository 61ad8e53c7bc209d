namespace Armonia.UI.ViewModels.Menu
{
    /// <summary>
    /// A separator line between menu items.
    /// </summary>
    public class Separator : BaseMenuItem
    {
    }
}
