// Stand-in for the vendor SDK's installed-system device found on the network.
using System;
using System.Net;
using GarsalinSDK.Audio.Entities.Enums;

namespace GarsalinSDK.Audio.Common.InstallSys.Discovery
{
    /// <summary>An installed-system device found on the network.</summary>
    public class InstSysRemoteDevice
    {
        public DeviceType Type { get; set; }
        public string UniqueId { get; set; }
        public string MacAddress { get; set; }
        public IPEndPoint CommunicationAddress { get; set; }
        public bool IsProjectIdValid { get; set; }
        public Guid ProjectId { get; set; }

        /// <summary>Orders servers before the other devices.</summary>
        public static int CompareServerFirst(InstSysRemoteDevice x, InstSysRemoteDevice y)
        {
            return y.Type.HasFlag(DeviceType.Server).CompareTo(x.Type.HasFlag(DeviceType.Server));
        }
    }
}
