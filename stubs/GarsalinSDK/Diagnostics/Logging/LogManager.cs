// Stand-in for the vendor SDK's static log front end.
using System;

namespace GarsalinSDK.Diagnostics.Logging
{
    public static class LogManager
    {
        public static LogWriterManager WriterManager { get; private set; }

        public static bool IsConfigured => WriterManager != null;

        /// <summary>
        /// True when network traffic that is normally left out is logged too.
        /// </summary>
        public static bool DeepNetworkTrace => IsConfigured && WriterManager.GlobalFilter.HasFlag(LogMessageFilter.DEEP_LOG);

        public static void Configure(LogWriterManager writerManager)
        {
            WriterManager = writerManager ?? throw new ArgumentNullException(nameof(writerManager));
        }

        public static bool Allows(LogMessageType type) => IsConfigured && WriterManager.Allows(type);

        /// <summary>
        /// Writes a message; with no arguments the text is written as it is, else it is a format string.
        /// </summary>
        public static void Write(LogMessageType type, string format, params object[] args)
        {
            if (!Allows(type))
                return;
            WriterManager.Write(type, (args == null || args.Length == 0) ? format : string.Format(format, args));
        }

        public static void WriteTrace(string format, params object[] args) => Write(LogMessageType.Trace, format, args);

        public static void WriteInformation(string format, params object[] args) => Write(LogMessageType.Information, format, args);

        public static void WriteWarning(string format, params object[] args) => Write(LogMessageType.Warning, format, args);

        public static void WriteError(string format, params object[] args) => Write(LogMessageType.Error, format, args);

        public static void WriteNetworkTrace(string format, params object[] args) => Write(LogMessageType.Verbose, format, args);
    }
}
