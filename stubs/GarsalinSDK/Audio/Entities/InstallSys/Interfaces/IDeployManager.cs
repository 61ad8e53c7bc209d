// Stand-in for the vendor SDK's deployment manager of installed systems.

namespace GarsalinSDK.Audio.Entities.InstallSys.Interfaces
{
    /// <summary>Deploys installed systems to their devices.</summary>
    public interface IDeployManager
    {
    }
}
