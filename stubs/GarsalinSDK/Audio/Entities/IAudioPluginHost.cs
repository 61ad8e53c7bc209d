// Stand-in for the vendor SDK's host of audio plugins: gives the audio system.

namespace GarsalinSDK.Audio.Entities
{
    /// <summary>A host that owns the audio system.</summary>
    public interface IAudioPluginHost
    {
        AudioSystem AudioSystem { get; }
    }
}
