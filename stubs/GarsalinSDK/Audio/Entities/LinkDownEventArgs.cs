// Stand-in for the vendor SDK's event data of a device-linked entity.
using System;
using GarsalinSDK.Entities;

namespace GarsalinSDK.Audio.Entities
{
    /// <summary>Event data of a device-linked entity.</summary>
    public class LinkDownEventArgs : EventArgs
    {
        public RemoteableEntity Entity { get; set; }
    }
}
