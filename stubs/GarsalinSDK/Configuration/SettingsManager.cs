// Stand-in for the vendor SDK's settings manager: one settings object kept in a file.
using System.IO;

namespace GarsalinSDK.Configuration
{
    public class SettingsManager<T> where T : class, new()
    {
        private readonly string m_filePath;
        private readonly ISettingsManagerSerializer m_serializer;

        /// <summary>
        /// Reads the settings in <paramref name="filePath"/>. When the file is missing or cannot be read,
        /// fresh settings are used if <paramref name="tryCreateNewSettingsIfNecessary"/> is set, else the
        /// error is thrown.
        /// </summary>
        public SettingsManager(string filePath, ISettingsManagerSerializer serializer, bool tryCreateNewSettingsIfNecessary)
        {
            m_filePath = filePath;
            m_serializer = serializer;
            try
            {
                using (FileStream stream = File.OpenRead(filePath))
                    Data = m_serializer.Deserialize<T>(stream);
            }
            catch
            {
                if (!tryCreateNewSettingsIfNecessary)
                    throw;
                Data = new T();
            }
        }

        public T Data { get; private set; }

        /// <summary>
        /// Writes the settings back to their file.
        /// </summary>
        public void Save()
        {
            string folder = Path.GetDirectoryName(m_filePath);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            using (FileStream stream = File.Create(m_filePath))
                m_serializer.Serialize(stream, Data);
        }
    }
}
