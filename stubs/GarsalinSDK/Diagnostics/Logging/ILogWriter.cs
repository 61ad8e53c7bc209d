// Stand-in for the vendor SDK's log writer contract.
using System;

namespace GarsalinSDK.Diagnostics.Logging
{
    /// <summary>
    /// A destination of log messages.
    /// </summary>
    public interface ILogWriter
    {
        void Write(DateTime time, LogMessageType type, string message);

        void Flush();
    }
}
