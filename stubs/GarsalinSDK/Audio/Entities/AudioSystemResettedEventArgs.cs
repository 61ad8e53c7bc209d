// Stand-in for the vendor SDK's event data of an audio system reset.
using System;

namespace GarsalinSDK.Audio.Entities
{
    /// <summary>The audio system has been reset.</summary>
    public class AudioSystemResettedEventArgs : EventArgs
    {
    }
}
