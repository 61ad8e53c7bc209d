// Stand-in for the vendor SDK's entity preset file (.pam): one entity status stored as JSON.
using System;
using System.IO;
using System.Text.Json;
using GarsalinSDK.Diagnostics.Logging;

namespace GarsalinSDK.Audio.Entities.Status
{
    /// <summary>Reads and writes an entity preset file: the entity status as JSON text.</summary>
    public static class EntityStatusFile
    {
        public static void Export(AudioSystemStatusEntity status, string path)
        {
            File.WriteAllText(path, JsonSerializer.Serialize(status));
        }

        public static bool Import(string path, out AudioSystemStatusEntity status)
        {
            return Import(path, null, out status);
        }

        /// <summary>Reads the file; a missing or unreadable file gives false and a null status.</summary>
        public static bool Import(string path, string password, out AudioSystemStatusEntity status)
        {
            try
            {
                status = JsonSerializer.Deserialize<AudioSystemStatusEntity>(File.ReadAllText(path));
                return status != null;
            }
            catch (Exception ex)
            {
                LogManager.WriteWarning($"Can't read entity status file {path}: {ex.Message}");
                status = null;
                return false;
            }
        }
    }
}
