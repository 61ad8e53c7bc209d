// Stand-in for the vendor SDK's device whose IP settings can be configured.
using System.Collections.Generic;
using GarsalinSDK.Audio.Common;
using GarsalinSDK.Audio.Common.Enums;

namespace GarsalinSDK.Audio.Entities.Interfaces
{
    /// <summary>A device whose IP settings can be set per port or protocol.</summary>
    public interface IProvideNetworkConfig
    {
        bool UsesPortsInsteadOfProtocols { get; }
        Dictionary<PortProtocol, PortProtocolSettings> AvailablePortProtocols { get; }
        bool SetIPConfiguration(PortProtocol protocol, NetInterfaceSettings settings);
    }
}
