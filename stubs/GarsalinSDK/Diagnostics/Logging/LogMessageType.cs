// Stand-in for the vendor SDK's log message types.
namespace GarsalinSDK.Diagnostics.Logging
{
    /// <summary>
    /// The kind of a log message; each kind is let through by one flag of <see cref="LogMessageFilter"/>.
    /// </summary>
    public enum LogMessageType
    {
        Critical,
        Error,
        Warning,
        Information,
        Success,
        Debug,
        Trace,
        Verbose,
        INFO = Information,
        WARNING = Warning,
    }
}
