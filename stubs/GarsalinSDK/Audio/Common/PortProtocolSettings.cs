// Stand-in for the vendor SDK's current IP settings of one protocol of a device.

namespace GarsalinSDK.Audio.Common
{
    /// <summary>The current IP settings of one protocol of a device.</summary>
    public class PortProtocolSettings
    {
        public NetInterfaceSettings CurrentSettings { get; set; }
    }
}
