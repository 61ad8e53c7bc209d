// Stand-in for the vendor SDK's log writer manager: it filters messages and hands them to its writers.
using System;
using System.Collections.Generic;
using System.IO;
using GarsalinSDK.Diagnostics.Logging.Writers;

namespace GarsalinSDK.Diagnostics.Logging
{
    public class LogWriterManager : ILogWriterManager
    {
        private readonly List<ILogWriter> m_writers = new List<ILogWriter>();
        private LogMessageFilter m_globalFilter = LogMessageFilter.DEFAULT;

        /// <summary>
        /// The kinds of message that reach the writers.
        /// </summary>
        public LogMessageFilter GlobalFilter
        {
            get => m_globalFilter;
            set
            {
                if (m_globalFilter == value)
                    return;
                m_globalFilter = value;
                OnGlobalFilterChanged(value);
            }
        }

        protected virtual void OnGlobalFilterChanged(LogMessageFilter newValue)
        {
        }

        public void Add(ILogWriter writer)
        {
            lock (m_writers)
                m_writers.Add(writer);
        }

        /// <summary>
        /// Adds a text file writer for <paramref name="fileName"/> in <paramref name="folder"/>,
        /// compressed away once it reaches <paramref name="sizeLimit"/> bytes.
        /// </summary>
        public void RegisterTextFileWriter(string folder, string fileName, long sizeLimit)
        {
            Add(new TextFileLogWriter(Path.Combine(folder, fileName)) { CompressionThreshold = sizeLimit });
        }

        public bool Allows(LogMessageType type) => (m_globalFilter & ToFilter(type)) != 0;

        public void Write(LogMessageType type, string message)
        {
            if (!Allows(type))
                return;
            DateTime now = DateTime.Now;
            lock (m_writers)
            {
                foreach (ILogWriter writer in m_writers)
                    writer.Write(now, type, message);
            }
        }

        public void Flush()
        {
            lock (m_writers)
            {
                foreach (ILogWriter writer in m_writers)
                    writer.Flush();
            }
        }

        private static LogMessageFilter ToFilter(LogMessageType type) => type switch
        {
            LogMessageType.Critical => LogMessageFilter.CRITICAL,
            LogMessageType.Error => LogMessageFilter.ERROR,
            LogMessageType.Warning => LogMessageFilter.WARNING,
            LogMessageType.Information => LogMessageFilter.INFORMATION,
            LogMessageType.Success => LogMessageFilter.SUCCESS,
            LogMessageType.Debug => LogMessageFilter.DEBUG,
            LogMessageType.Trace => LogMessageFilter.TRACE,
            _ => LogMessageFilter.NETWORK_TRACE,
        };
    }
}
