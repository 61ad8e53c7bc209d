// Stand-in for the vendor SDK's host shutdown event arguments.
using System;

namespace GarsalinSDK.MVVM
{
    /// <summary>Describes the shutdown of a host application.</summary>
    public class ShutdownEventArgs : EventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public ShutdownEventArgs(int exitCode, bool isForceful)
        {
            ExitCode = exitCode;
            IsForceful = isForceful;
        }

        /// <summary>The process exit code.</summary>
        public int ExitCode { get; }

        /// <summary>True when the shutdown does not ask the user anything.</summary>
        public bool IsForceful { get; }
    }
}
