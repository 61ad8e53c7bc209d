// Stand-in for the vendor SDK's event data of device values changed by the device.
using System;
using GarsalinSDK.Entities;
using System.Collections.Generic;
using GarsalinSDK.Entities.Components;

namespace GarsalinSDK.Audio.Entities
{
    /// <summary>The device changed some of the values it was sent.</summary>
    public class ComponentsWithCoercedValueEventArgs : EventArgs
    {
        public RemoteableEntity Entity { get; set; }
        public List<IRemoteableComponent> RemoteableComponents { get; } = new List<IRemoteableComponent>();
    }
}
