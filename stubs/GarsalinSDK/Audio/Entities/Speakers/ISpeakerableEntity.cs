// Stand-in for the vendor SDK's entity with outputs that speakers are assigned to.

namespace GarsalinSDK.Audio.Entities.Speakers
{
    /// <summary>An entity whose outputs speakers are assigned to.</summary>
    public interface ISpeakerableEntity
    {
        void Unassign();
    }
}
