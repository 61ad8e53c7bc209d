// Stand-in for the vendor SDK's what to do after a failed realignment.

namespace GarsalinSDK.Audio.Entities
{
    /// <summary>What to do after a failed realignment.</summary>
    public enum RealignFailedBehaviour
    {
        Retry = 1
    }
}
