// Stand-in for the vendor SDK's host shutdown event arguments.
using System;

namespace GarsalinSDK.MVVM
{
    /// <summary>Describes the shutdown of a host application.</summary>
    public class ShutdownEventArgs : EventArgs
    {
    }
}
