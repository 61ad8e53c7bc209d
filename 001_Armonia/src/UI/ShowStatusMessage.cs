namespace Armonia.UI
{
    using GarsalinSDK.Diagnostics.Logging;

    /// <summary>
    /// Shows a message in the status bar; the message is a composite format of the arguments.
    /// </summary>
    public delegate void ShowStatusMessage(LogMessageType type, string message, params object[] args);
}
