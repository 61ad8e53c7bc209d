namespace Armonia.UI
{
    using GarsalinSDK.Globalization;

    /// <summary>
    /// Shows the current desynchronization behaviour in the status bar.
    /// </summary>
    public delegate void ShowDesyncBehavior(bool show, LocalizationSource source, string key, params object[] args);
}
