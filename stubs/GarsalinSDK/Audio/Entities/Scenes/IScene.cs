// Stand-in for the vendor SDK's scene entity of an installed system.
using GarsalinSDK.Audio.Common.InstallSys.Statuses;

namespace GarsalinSDK.Audio.Entities.Scenes
{
    /// <summary>A scene of an installed system.</summary>
    public interface IScene
    {
        SceneStatus GetInstallSysStatus();
    }
}
