// Stand-in for the vendor SDK's plugin that takes part in an installed system.
using System.Collections.Generic;
using System.Threading.Tasks;
using GarsalinSDK.Audio.Common.InstallSys.Discovery;
using GarsalinSDK.Audio.Entities.InstallSys.Enums;

namespace GarsalinSDK.Audio.Entities.InstallSys.Interfaces
{
    /// <summary>A plugin that takes part in an installed system.</summary>
    public interface IInstSysPlugin
    {
        bool HasSomethingToDeploy();
        bool CanBeDeployed(bool showMessageBox);
        Task<InstSysDesyncSeverity> DataMatchesReadConfig(List<InstSysRemoteDevice> found);
    }
}
