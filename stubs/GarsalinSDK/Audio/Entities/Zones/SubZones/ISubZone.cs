// Stand-in for the vendor SDK's sub-zone of a zone.

namespace GarsalinSDK.Audio.Entities.Zones.SubZones
{
    /// <summary>A part of a zone.</summary>
    public interface ISubZone
    {
        string Name { get; }
        bool IsAssigned { get; }
    }
}
