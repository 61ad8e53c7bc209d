// Stand-in for the vendor SDK's wrapper of a device found on the network. Plain stand-in: no devices are ever found.
using System;
using GarsalinSDK.Entities;

namespace GarsalinSDK.Audio.Entities
{
    /// <summary>A device found on the network, with the workspace entity linked to it.</summary>
    public class RemoteEntityWrapper
    {
        public string UniqueId { get; set; }
        public string Serial { get; set; }
        public string LinkId { get; set; }
        public Version FirmwareVersion { get; set; }
        public IEntityModel Model { get; set; }
        public bool IsConnected { get; set; }
        public bool IsValidForTheCurrentSystem { get; set; }
        public IEntity Entity { get; set; }
    }
}
