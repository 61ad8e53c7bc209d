// Stand-in for the vendor SDK's commands sent to installed-system devices. Plain stand-in: no device answers.
using System.Threading.Tasks;
using GarsalinSDK.Audio.Common.InstallSys.Discovery;
using GarsalinSDK.Audio.Common.InstallSys.Statuses;

namespace GarsalinSDK.Audio.Common.InstallSys.Commands
{
    /// <summary>Asks installed-system devices for their state. No device answers in this stand-in.</summary>
    public static class InstallationSystemCommandsHelper
    {
        public static Task<SceneStatus> GetServerActiveScene(InstSysRemoteDevice server)
        {
            return Task.FromResult<SceneStatus>(null);
        }

        public static Task<SceneStatus> GetAmplifierActiveScene(InstSysRemoteDevice device)
        {
            return Task.FromResult<SceneStatus>(null);
        }

        public static Task<ConfigurationStatus> GetServerConfig(InstSysRemoteDevice server)
        {
            return Task.FromResult<ConfigurationStatus>(null);
        }

        public static Task<ConfigurationStatus> GetAmplifierConfig(InstSysRemoteDevice device)
        {
            return Task.FromResult<ConfigurationStatus>(null);
        }
    }
}
