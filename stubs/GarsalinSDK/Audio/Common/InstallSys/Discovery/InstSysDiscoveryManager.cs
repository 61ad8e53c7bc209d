// Stand-in for the vendor SDK's discovery of installed-system devices. Plain stand-in: finds no device.
using System.Collections.Generic;

namespace GarsalinSDK.Audio.Common.InstallSys.Discovery
{
    /// <summary>Looks for installed-system devices on the network. This stand-in finds none.</summary>
    public class InstSysDiscoveryManager
    {
        public static InstSysDiscoveryManager Instance { get; } = new InstSysDiscoveryManager();

        public void StartDiscovery()
        { }

        public void StopDiscovery()
        { }

        public void ForceDiscovery()
        { }

        public void EnableLocalHostServer()
        { }

        public void DisableLocalHostServer()
        { }

        public List<InstSysRemoteDevice> GetAllDevices()
        {
            return new List<InstSysRemoteDevice>();
        }
    }
}
