// Stand-in for the vendor SDK's log filter flags.
using System;

namespace GarsalinSDK.Diagnostics.Logging
{
    /// <summary>
    /// Flags that select which kinds of log message the writers receive.
    /// </summary>
    [Flags]
    public enum LogMessageFilter
    {
        CRITICAL = 1,
        ERROR = 2,
        WARNING = 4,
        INFORMATION = 8,
        SUCCESS = 16,
        DEBUG = 32,
        TRACE = 64,
        /// <summary>Network traffic (<see cref="LogMessageType.Verbose"/> messages).</summary>
        NETWORK_TRACE = 128,
        /// <summary>Network traffic that is normally left out, such as handled discards.</summary>
        DEEP_LOG = 256,
        DEFAULT = CRITICAL | ERROR | WARNING | INFORMATION | SUCCESS | DEBUG | TRACE,
    }
}
