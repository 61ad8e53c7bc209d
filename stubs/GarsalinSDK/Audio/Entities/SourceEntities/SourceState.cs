// Stand-in for the vendor SDK's state of an audio source.

namespace GarsalinSDK.Audio.Entities.SourceEntities
{
    /// <summary>State of an audio source.</summary>
    public enum SourceState
    {
        AudioNotPresent = 1
    }
}
