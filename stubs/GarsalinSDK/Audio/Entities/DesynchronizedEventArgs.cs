// Stand-in for the vendor SDK's event data of an entity found out of step with its device.
using System;
using System.Collections.Generic;

namespace GarsalinSDK.Audio.Entities
{
    /// <summary>The entity differs from its device; Realign is the default fix, null leaves it to the handler.</summary>
    public class DesynchronizedEventArgs : EventArgs
    {
        public List<DesynchronizationEntry> Entries { get; } = new List<DesynchronizationEntry>();
        public Action Realign { get; set; }
    }
}
