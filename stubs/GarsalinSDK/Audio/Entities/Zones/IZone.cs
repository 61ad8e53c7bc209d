// Stand-in for the vendor SDK's zone of an installed system.
using System.Collections.Generic;
using GarsalinSDK.Audio.Common.Equalizers.Interfaces;
using GarsalinSDK.Audio.Common.InstallSys.Statuses;
using GarsalinSDK.Audio.Entities.SourceEntities;
using GarsalinSDK.Audio.Entities.Zones.SubZones;
using GarsalinSDK.Entities;

namespace GarsalinSDK.Audio.Entities.Zones
{
    /// <summary>A zone: sources and speakers played together.</summary>
    public interface IZone : IEntity
    {
        List<IEntity> Zoned { get; }
        List<ISubZone> SubZones { get; }
        List<ISourceEntity> ActiveSourceByPriority { get; }
        IEqualizer Equalizer { get; }
        EntityValue<double> ProvideGain { get; }
        EntityValue<bool> ProvideMute { get; }
        void SetActiveSourceByPriority(ISourceEntity source, int priority);
        ZoneSceneStatus GetInstallSysSceneStatus();
        void SetInstallSysSceneStatus(ZoneSceneStatus status);
    }
}
