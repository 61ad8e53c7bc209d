// Stand-in for the vendor SDK's entity that can be deployed in an installed system.

namespace GarsalinSDK.Audio.Entities.InstallSys.Interfaces
{
    /// <summary>An entity that can be deployed in an installed system.</summary>
    public interface IInstSysDeployableDevice
    {
        bool ShouldBeDeployed();
    }
}
