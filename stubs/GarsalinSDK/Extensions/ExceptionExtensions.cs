// Stand-in for the vendor SDK's exception extension helpers.
using System;
using GarsalinSDK.Diagnostics.Logging;

namespace GarsalinSDK.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The message followed by the whole exception, for a log line.
        /// </summary>
        public static string GetLogMessage(this Exception exception, string message = null)
        {
            return message == null ? exception.ToString() : $"{message}{Environment.NewLine}{exception}";
        }

        public static void LogAsError(this Exception exception, string message = null)
        {
            LogManager.Write(LogMessageType.Error, exception.GetLogMessage(message));
        }

        public static void LogAsWarning(this Exception exception, string message = null)
        {
            LogManager.Write(LogMessageType.Warning, exception.GetLogMessage(message));
        }
    }
}
