namespace Armonia.UI
{
    using GarsalinSDK.Diagnostics.Logging;
    using GarsalinSDK.Globalization;

    /// <summary>
    /// Shows a localized message in the status bar.
    /// </summary>
    public delegate void ShowLocalizedStatusMessage(LogMessageType type, LocalizationSource source, string key, params object[] args);
}
