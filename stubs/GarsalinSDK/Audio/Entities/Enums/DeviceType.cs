// Stand-in for the vendor SDK's kind of installed-system device.

namespace GarsalinSDK.Audio.Entities.Enums
{
    /// <summary>Kind of device of an installed system.</summary>
    [System.Flags]
    public enum DeviceType
    {
        Server = 1
    }
}
