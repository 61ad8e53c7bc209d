// Stand-in for the vendor SDK's description of a published version.
using System;

namespace GarsalinSDK.AutoUpdate.Interfaces
{
    public interface IVersionDetails
    {
        Version Version { get; }

        /// <summary>
        /// True when the version was withdrawn for a critical issue.
        /// </summary>
        bool IsBad { get; }

        Version ToVersion();
    }
}
