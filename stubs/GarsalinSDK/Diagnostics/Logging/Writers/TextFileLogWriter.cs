// Stand-in for the vendor SDK's size-limited text file log writer.
using System;
using System.IO;
using System.IO.Compression;

namespace GarsalinSDK.Diagnostics.Logging.Writers
{
    /// <summary>
    /// Appends one line a message to a text file. Once the file reaches
    /// <see cref="CompressionThreshold"/> bytes it is compressed into a time-stamped .gz beside it
    /// and a new file is begun.
    /// </summary>
    public class TextFileLogWriter : ILogWriter
    {
        private readonly object m_lock = new object();
        private StreamWriter m_writer;

        public string FilePath { get; }

        public long CompressionThreshold { get; set; } = long.MaxValue;

        public TextFileLogWriter(string filePath)
        {
            FilePath = filePath;
        }

        public void Write(DateTime time, LogMessageType type, string message)
        {
            lock (m_lock)
            {
                if (m_writer == null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
                    m_writer = new StreamWriter(new FileStream(FilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };
                }
                m_writer.WriteLine($"{time:yyyy-MM-dd HH:mm:ss.fff} [{type}] {message}");
                if (m_writer.BaseStream.Length >= CompressionThreshold)
                    compress();
            }
        }

        public void Write(LogMessage message)
        {
            Write(message.Time, message.Type, message.Text);
        }

        public void Flush()
        {
            lock (m_lock)
                m_writer?.Flush();
        }

        private void compress()
        {
            m_writer.Dispose();
            m_writer = null;
            string archive = $"{FilePath}.{DateTime.Now:yyyyMMdd_HHmmss_fff}.gz";
            using (FileStream source = File.OpenRead(FilePath))
            using (GZipStream target = new GZipStream(File.Create(archive), CompressionLevel.Optimal))
                source.CopyTo(target);
            File.Delete(FilePath);
        }
    }
}
