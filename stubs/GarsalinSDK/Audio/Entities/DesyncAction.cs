// Stand-in for the vendor SDK's proposed fix of a desynchronised entity.

namespace GarsalinSDK.Audio.Entities
{
    /// <summary>How a desynchronised entity is brought back in step.</summary>
    public enum DesyncAction
    {
        /// <summary>Reads the device's values.</summary>
        ReadFromRemote,
        /// <summary>Sends the local values to the device.</summary>
        WriteToRemote
    }
}
