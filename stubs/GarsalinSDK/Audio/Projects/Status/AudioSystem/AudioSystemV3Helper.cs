// Stand-in for the vendor SDK's V3 project container (.paw3).
using System;
using GarsalinSDK.Audio.Entities.Status;

namespace GarsalinSDK.Audio.Projects.Status.AudioSystem
{
    /// <summary>Wraps and unwraps the V3 project container around the inner archive.</summary>
    public static class AudioSystemV3Helper
    {
        private const int FORMAT = 3;

        /// <summary>Fixed file time given to archive entries: 1/1/2000 00:00:00 UTC.</summary>
        public static readonly DateTime UTC0 = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static bool CreateAudioSystemStatus(string innerArchivePath, string outPath, AudioSystemInfoStatus info)
        {
            return ProjectContainer.Create(FORMAT, innerArchivePath, outPath, info, null);
        }

        public static bool ExtractAudioSystemStatus(string path, out string innerArchivePath, out bool wasFileLastVersion, out AudioSystemInfoStatus info)
        {
            var result = ProjectContainer.Extract(path, out var format, out innerArchivePath, out info, out _);
            wasFileLastVersion = result && format == FORMAT;
            return result;
        }
    }
}
