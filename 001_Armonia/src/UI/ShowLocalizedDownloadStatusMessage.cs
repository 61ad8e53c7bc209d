namespace Armonia.UI
{
    using GarsalinSDK.Globalization;

    /// <summary>
    /// Shows the download progress and a localized message in the status bar.
    /// </summary>
    public delegate void ShowLocalizedDownloadStatusMessage(bool downloadInProgress, bool downloadIsIndeterminate, int downloadPercentage, LocalizationSource source, string key, params object[] args);
}
