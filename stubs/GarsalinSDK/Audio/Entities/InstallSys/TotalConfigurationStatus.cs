// Stand-in for the vendor SDK's whole saved configuration of an installed system.
using GarsalinSDK.Audio.Common.InstallSys.Statuses;

namespace GarsalinSDK.Audio.Entities.InstallSys
{
    /// <summary>The whole configuration of an installed system and its active scene.</summary>
    public class TotalConfigurationStatus
    {
        public ConfigurationStatus Config { get; set; } = new ConfigurationStatus();
        public SceneStatus ActiveScene { get; set; } = new SceneStatus();
    }
}
