// Stand-in for the vendor SDK's outer container of project files: a zip with the inner archive and the project description.
using System;
using System.IO;
using System.IO.Compression;
using System.Text.Json;
using GarsalinSDK.Audio.Entities.Status;
using GarsalinSDK.Diagnostics.Logging;

namespace GarsalinSDK.Audio.Projects.Status.AudioSystem
{
    /// <summary>
    /// The outer container shared by the V3 and V4 project files: a zip holding "format.txt"
    /// (the format number), "system.bin" (the inner archive), "info.json" (the project
    /// description) and, from V4, "software.txt" (the writing software).
    /// </summary>
    internal static class ProjectContainer
    {
        private const string FORMAT_ENTRY = "format.txt";
        private const string ARCHIVE_ENTRY = "system.bin";
        private const string INFO_ENTRY = "info.json";
        internal const string SOFTWARE_ENTRY = "software.txt";

        public static bool Create(int format, string innerArchivePath, string outPath, AudioSystemInfoStatus info, string software)
        {
            try
            {
                if (File.Exists(outPath))
                    File.Delete(outPath);
                using var archive = ZipFile.Open(outPath, ZipArchiveMode.Create);
                writeText(archive, FORMAT_ENTRY, format.ToString());
                archive.CreateEntryFromFile(innerArchivePath, ARCHIVE_ENTRY);
                writeText(archive, INFO_ENTRY, JsonSerializer.Serialize(info));
                if (software != null)
                    writeText(archive, SOFTWARE_ENTRY, software);
                return true;
            }
            catch (Exception ex)
            {
                LogManager.WriteError($"Can't write project file {outPath}: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Unpacks the inner archive to a temp file. False when the file is not such a container.
        /// </summary>
        public static bool Extract(string path, out int format, out string innerArchivePath, out AudioSystemInfoStatus info, out string software)
        {
            format = 0;
            innerArchivePath = null;
            info = null;
            software = null;
            try
            {
                using var archive = ZipFile.OpenRead(path);
                var formatEntry = archive.GetEntry(FORMAT_ENTRY);
                var archiveEntry = archive.GetEntry(ARCHIVE_ENTRY);
                if (formatEntry == null || archiveEntry == null)
                    return false;
                format = int.Parse(readText(archive, FORMAT_ENTRY));
                info = JsonSerializer.Deserialize<AudioSystemInfoStatus>(readText(archive, INFO_ENTRY));
                if (archive.GetEntry(SOFTWARE_ENTRY) != null)
                    software = readText(archive, SOFTWARE_ENTRY);
                innerArchivePath = GarsalinSDK.IO.TempManager.GetUniqueTempFileName(".tmp");
                archiveEntry.ExtractToFile(innerArchivePath, true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static void writeText(ZipArchive archive, string name, string text)
        {
            using var writer = new StreamWriter(archive.CreateEntry(name).Open());
            writer.Write(text);
        }

        private static string readText(ZipArchive archive, string name)
        {
            using var reader = new StreamReader(archive.GetEntry(name).Open());
            return reader.ReadToEnd();
        }
    }
}
