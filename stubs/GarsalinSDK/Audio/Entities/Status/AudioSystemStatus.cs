// Stand-in for the vendor SDK's result of a project load.

namespace GarsalinSDK.Audio.Entities.Status
{
    /// <summary>What a project load reports back.</summary>
    public class AudioSystemStatus
    {
        /// <summary>True when the file was written in the latest format.</summary>
        public bool WasFileLastVersion { get; set; }
    }
}
