/*
 * Writes automated-test log lines to a text file through one shared logger that is created on
 * first use. GetInstance builds it with a timestamped file in an AutoTestLogs folder under the
 * application log directory. AddLog drops Verbose messages unless IsVerbose is set, then writes
 * and flushes each message on a thread-pool task so the caller does not wait for file I/O.
 */
using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.Diagnostics.Logging.Writers;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Armonia.AutoTest
{
    public class AutoTestLogger : GarsalinSDK.Audio.Entities.AutoTests.IAutoTestLogger
    {
        private readonly string m_logPath;
        private readonly TextFileLogWriter m_textLogWriter;

        /// <summary>
        /// Volatile so that a thread which sees a non-null reference outside the lock also sees a
        /// fully constructed logger.
        /// </summary>
        private static volatile AutoTestLogger m_instance;
        private static readonly object m_instanceLocker = new();

        public bool IsVerbose { get; set; }
        public string LogPath
        {
            get { return m_logPath; }
        }

        private AutoTestLogger(string logPath)
        {
            m_textLogWriter = new TextFileLogWriter(logPath)
            {
                CompressionThreshold = 5000000
            };
            m_logPath = logPath;
        }

        public void AddLog(string message, LogMessageType type = LogMessageType.Information)
        {
            // The filter runs on the caller's thread, so a suppressed Verbose message never queues
            // a task.
            if (IsVerbose == false && type == LogMessageType.Verbose) { return; }
            // Each message gets its own task. The timestamp is taken inside the task when it runs,
            // and this code does not fix the order in which the tasks run.
            Task.Run(delegate
            {
                m_textLogWriter.Write
                (
                    new LogMessage
                    (
                        DateTime.Now,
                        type,
                        message
                    )
                );
                m_textLogWriter.Flush();
            });
        }

        public static AutoTestLogger GetInstance()
        {
            if (m_instance == null)
            {
                lock (m_instanceLocker)
                {
                    // Second check inside the lock: two threads can both pass the outer check, but
                    // only the first to enter creates the logger. This fixes one log file name for
                    // the life of the process.
                    if (m_instance == null)
                    {
                        // The file name uses the local time of first use, formatted as year, month
                        // and day, an underscore, then hour, minute and second. The cast throws
                        // InvalidCastException if the writer manager is not an
                        // ArmoniaLogWriterManager.
                        var defPath = Path.Combine(((Framework.ArmoniaLogWriterManager)LogManager.WriterManager).LogDirectory, "AutoTestLogs", string.Format("{0:yyyyMMdd_HHmmss}_AutoTest.log", DateTime.Now));
                        m_instance = new AutoTestLogger(defPath);
                    }
                }
            }
            return m_instance;
        }
    }
}
