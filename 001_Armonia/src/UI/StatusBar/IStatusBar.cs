namespace Armonia.UI.StatusBar
{
    /// <summary>
    /// The shell's status bar.
    /// </summary>
    public interface IStatusBar
    {
    }
}
