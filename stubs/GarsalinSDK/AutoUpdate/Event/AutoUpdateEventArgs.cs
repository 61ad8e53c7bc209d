// Stand-in for the vendor SDK's auto-updater event data.
using System;
using System.Collections.Generic;
using GarsalinSDK.AutoUpdate.Interfaces;

namespace GarsalinSDK.AutoUpdate.Event
{
    public class CheckCompletedEventArgs : EventArgs
    {
        public bool Success { get; set; }

        public bool WasForced { get; set; }

        public IVersionDetails LastVersion { get; set; }

        public bool IsLastVersionNew { get; set; }

        public IEnumerable<IVersionDetails> VersionsAvailable { get; set; } = Array.Empty<IVersionDetails>();

        public IEnumerable<IVersionDetails> VersionsValid { get; set; } = Array.Empty<IVersionDetails>();
    }

    public class DownloadProgressEventArgs : EventArgs
    {
        public int Percentage { get; set; }
    }

    public class DownloadCompletedEventArgs : EventArgs
    {
        public bool Success { get; set; }
    }
}
