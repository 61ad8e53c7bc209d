namespace Armonia.UI
{
    using GarsalinSDK.Globalization;

    /// <summary>
    /// Shows the save progress and a localized message in the status bar.
    /// </summary>
    public delegate void ShowLocalizedSaveStatusMessage(bool saveInProgress, bool saveIsIndeterminate, double savePercentage, LocalizationSource source, string key, params object[] args);
}
