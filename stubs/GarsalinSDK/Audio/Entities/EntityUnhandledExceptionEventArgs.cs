// Stand-in for the vendor SDK's event data of an exception left unhandled by an entity operation.
using System;

namespace GarsalinSDK.Audio.Entities
{
    /// <summary>An entity operation threw and nothing handled it.</summary>
    public class EntityUnhandledExceptionEventArgs : EventArgs
    {
        public Exception Exception { get; set; }
        public bool Handled { get; set; }
    }
}
