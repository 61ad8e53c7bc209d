// Stand-in for the vendor SDK's speaker of the workspace.
using GarsalinSDK.Entities;

namespace GarsalinSDK.Audio.Entities.Speakers
{
    /// <summary>A speaker, assigned or not to an amplifier output.</summary>
    public interface ISpeaker : IEntity
    {
        bool IsAssigned { get; }
        void Unassign();
    }
}
