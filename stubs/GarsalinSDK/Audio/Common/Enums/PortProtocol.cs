// Stand-in for the vendor SDK's protocols carried by the network ports of a device.

namespace GarsalinSDK.Audio.Common.Enums
{
    /// <summary>What a network port of a device carries.</summary>
    public enum PortProtocol
    {
        ControlApp,
        ControlDevice,
        Aoip,
        AoipSecondary
    }
}
