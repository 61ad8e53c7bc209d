// Stand-in for the vendor SDK's working mode of the audio system.

namespace GarsalinSDK.Audio.Entities.Enums
{
    /// <summary>How the application works with the devices.</summary>
    public enum SystemMode
    {
        Offline,
        Emulation,
        /// <summary>Online with the devices, not deployed: the same mode as Emulation.</summary>
        Setup = Emulation,
        Deployed
    }
}
