// Stand-in for the vendor SDK's exception extension helpers.
using System;

namespace GarsalinSDK.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The message followed by the whole exception, for a log line.
        /// </summary>
        public static string GetLogMessage(this Exception exception, string message)
        {
            return $"{message}{Environment.NewLine}{exception}";
        }
    }
}
