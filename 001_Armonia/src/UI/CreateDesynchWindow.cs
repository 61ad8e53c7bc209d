namespace Armonia.UI
{
    using GarsalinSDK.MVVM.Windows.Interfaces;

    /// <summary>
    /// Creates the desynchronization window of an item.
    /// </summary>
    public delegate IAdvancedWindow CreateDesynchWindow(object item, string title);
}
