// Stand-in for the vendor SDK's list of cloud projects found out of step with their local copy.
using System;
using System.Collections.Generic;
using GarsalinSDK.Audio.Projects.Enums;

namespace GarsalinSDK.Audio.Projects.Cloud.EventsArgs
{
    /// <summary>Cloud projects out of step with their local copy; each token takes an answer.</summary>
    public class RefreshCloudDesyncEventArgs : EventArgs
    {
        /// <summary>One desynchronised project and the answer for it.</summary>
        public class CloudProjectToken
        {
            public CloudProjectDesynchResult Result { get; set; }
        }

        public List<CloudProjectToken> CloudProjects { get; } = new List<CloudProjectToken>();
    }
}
