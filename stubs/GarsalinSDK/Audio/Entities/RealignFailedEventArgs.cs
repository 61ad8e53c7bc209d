// Stand-in for the vendor SDK's event data of a failed realignment with the device.
using System;
using GarsalinSDK.Entities;

namespace GarsalinSDK.Audio.Entities
{
    /// <summary>A realignment with the device failed; a handler chooses what happens next.</summary>
    public class RealignFailedEventArgs : EventArgs
    {
        public RemoteableEntity Entity { get; set; }
        public object Command { get; set; }
        public RealignFailedBehaviour Behaviour { get; set; }
    }
}
