// Stand-in for the vendor SDK's sizes of a speaker preset picture.

namespace GarsalinSDK.Audio.Entities.RoutingLayout
{
    /// <summary>Size of a speaker preset picture.</summary>
    public enum SpeakerImageSize
    {
        Original
    }
}
