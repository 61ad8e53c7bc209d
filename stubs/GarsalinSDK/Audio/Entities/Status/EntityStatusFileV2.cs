// Stand-in for the vendor SDK's entity preset file (.pam2): a zip with the entity status and the writing software.
using System;
using System.IO;
using System.IO.Compression;
using System.Text.Json;
using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.PrivateSecurity.Serialization;
using GarsalinSDK.Versioning;

namespace GarsalinSDK.Audio.Entities.Status
{
    /// <summary>
    /// Reads and writes an entity preset file: a zip holding "entity.json" and "software.txt"
    /// (name, version and version type of the writing software, one per line).
    /// </summary>
    public static class EntityStatusFileV2
    {
        private const string ENTITY_ENTRY = "entity.json";
        private const string SOFTWARE_ENTRY = "software.txt";

        public static void Export(string path, AudioSystemStatusEntity status, SoftwareInfoStatus info)
        {
            if (File.Exists(path))
                File.Delete(path);
            using var archive = ZipFile.Open(path, ZipArchiveMode.Create);
            using (var writer = new StreamWriter(archive.CreateEntry(ENTITY_ENTRY).Open()))
                writer.Write(JsonSerializer.Serialize(status));
            using (var writer = new StreamWriter(archive.CreateEntry(SOFTWARE_ENTRY).Open()))
                writer.Write(SoftwareInfoText.Write(info));
        }

        public static bool Import(string path, out AudioSystemStatusEntity status, out SoftwareInfoStatus info)
        {
            return Import(path, out status, out info, out _);
        }

        /// <summary>Reads the file; wasLastVersion is true for files in this format.</summary>
        public static bool Import(string path, out AudioSystemStatusEntity status, out SoftwareInfoStatus info, out bool wasLastVersion)
        {
            status = null;
            info = null;
            wasLastVersion = false;
            try
            {
                using var archive = ZipFile.OpenRead(path);
                using (var reader = new StreamReader(archive.GetEntry(ENTITY_ENTRY).Open()))
                    status = JsonSerializer.Deserialize<AudioSystemStatusEntity>(reader.ReadToEnd());
                using (var reader = new StreamReader(archive.GetEntry(SOFTWARE_ENTRY).Open()))
                    info = SoftwareInfoText.Read(reader.ReadToEnd());
                wasLastVersion = true;
                return status != null;
            }
            catch (Exception ex)
            {
                LogManager.WriteWarning($"Can't read entity status file {path}: {ex.Message}");
                return false;
            }
        }
    }
}
