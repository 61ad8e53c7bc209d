// Stand-in for the vendor SDK's V4 project container (.paw4, .pawtpl2).
using GarsalinSDK.Audio.Entities.Status;
using GarsalinSDK.PrivateSecurity.Serialization;

namespace GarsalinSDK.Audio.Projects.Status.AudioSystem
{
    /// <summary>Wraps and unwraps the V4 project container, which also records the writing software.</summary>
    public static class AudioSystemV4Helper
    {
        private const int FORMAT = 4;

        public static bool CreateAudioSystemStatus(string innerArchivePath, string outPath, AudioSystemInfoStatus systemInfo, SoftwareInfoStatus appInfo)
        {
            return ProjectContainer.Create(FORMAT, innerArchivePath, outPath, systemInfo, SoftwareInfoText.Write(appInfo));
        }

        public static bool ExtractAudioSystemStatus(string path, out string innerArchivePath, out bool wasFileLastVersion, out AudioSystemInfoStatus systemInfo, out SoftwareInfoStatus appInfo)
        {
            appInfo = null;
            var result = ProjectContainer.Extract(path, out var format, out innerArchivePath, out systemInfo, out var software) && software != null;
            if (result)
                appInfo = SoftwareInfoText.Read(software);
            wasFileLastVersion = result && format == FORMAT;
            return result;
        }
    }
}
