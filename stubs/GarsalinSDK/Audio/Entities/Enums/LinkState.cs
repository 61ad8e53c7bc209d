// Stand-in for the vendor SDK's state of the link between an entity and its device.

namespace GarsalinSDK.Audio.Entities.Enums
{
    /// <summary>State of the link between an entity and its device.</summary>
    public enum LinkState
    {
        AsDesynch = 1
    }
}
