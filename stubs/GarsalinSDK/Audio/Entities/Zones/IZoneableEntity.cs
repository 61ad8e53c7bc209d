// Stand-in for the vendor SDK's entity whose items can be assigned to zones.
using GarsalinSDK.Entities;

namespace GarsalinSDK.Audio.Entities.Zones
{
    /// <summary>An entity whose items can be assigned to zones.</summary>
    public interface IZoneableEntity : IEntity
    {
        void Unassign();
        void ClearActiveSourcesPatching();
    }
}
