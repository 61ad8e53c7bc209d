namespace Armonia.UI
{
    /// <summary>
    /// Shows the desynchronization window of an item.
    /// </summary>
    public delegate void ShowDesynchWindow(object item, string title = null);
}
