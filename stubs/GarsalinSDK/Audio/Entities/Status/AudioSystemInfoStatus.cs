// Stand-in for the vendor SDK's saved description of an audio system project.

namespace GarsalinSDK.Audio.Entities.Status
{
    /// <summary>The descriptive part of a saved project.</summary>
    public class AudioSystemInfoStatus
    {
        public string SystemName { get; set; }
        public string ProjectId { get; set; }
        public string ProjectVersionId { get; set; }
        public bool IsInstallationMode { get; set; }
        public bool IsCloudProject { get; set; }
    }
}
