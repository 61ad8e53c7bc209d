// Stand-in for the vendor SDK's item that can be assigned to a zone.

namespace GarsalinSDK.Audio.Entities.Zones
{
    /// <summary>An item that can be assigned to a zone.</summary>
    public interface IZoneable
    {
        void Unassign();
    }
}
