// Stand-in for the vendor SDK's control that drives the level of zones.
using System.Collections.Generic;
using GarsalinSDK.Audio.Entities.Zones;
using GarsalinSDK.Audio.Entities.Zones.SubZones;

namespace GarsalinSDK.Audio.Entities.Interfaces
{
    /// <summary>A control that drives the level of zones and sub-zones.</summary>
    public interface ILevelEntity
    {
        List<IZone> ControlledZones { get; }
        List<ISubZone> ControlledSubZones { get; }
    }
}
