// Stand-in for the vendor SDK's entity that links its groups again after a load.

namespace GarsalinSDK.Audio.Entities.Interfaces
{
    /// <summary>An entity that links its groups again after a load.</summary>
    public interface INeedRelinkGroup
    {
        void RelinkGroups();
    }
}
