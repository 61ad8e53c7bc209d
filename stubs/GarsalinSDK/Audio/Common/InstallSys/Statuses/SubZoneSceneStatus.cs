// Stand-in for the vendor SDK's state of a sub-zone within a scene.
using System;

namespace GarsalinSDK.Audio.Common.InstallSys.Statuses
{
    /// <summary>The state of a sub-zone within a scene.</summary>
    public class SubZoneSceneStatus
    {
        public Guid SubZoneId { get; set; }
        public double Gain { get; set; }
    }
}
