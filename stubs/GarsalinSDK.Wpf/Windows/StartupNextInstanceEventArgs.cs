// Stand-in for the vendor SDK's second-launch event arguments.
using System;

namespace GarsalinSDK.Windows
{
    /// <summary>Carries the command line of a second launch of a single-instance application.</summary>
    public class StartupNextInstanceEventArgs : EventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public StartupNextInstanceEventArgs(string[] args)
        {
            Args = args;
        }

        /// <summary>The command-line arguments of the second launch.</summary>
        public string[] Args { get; }
    }
}
