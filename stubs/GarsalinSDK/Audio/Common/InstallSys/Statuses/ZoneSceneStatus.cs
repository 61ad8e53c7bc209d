// Stand-in for the vendor SDK's state of a zone within a scene.
using System;
using System.Collections.Generic;

namespace GarsalinSDK.Audio.Common.InstallSys.Statuses
{
    /// <summary>The state of a zone within a scene.</summary>
    public class ZoneSceneStatus
    {
        public Guid ZoneId { get; set; }
        public List<int> ActiveSourceByPriority { get; set; }
        public int ActiveSource { get; set; }
        public double Gain { get; set; }
        public bool Mute { get; set; }
    }
}
