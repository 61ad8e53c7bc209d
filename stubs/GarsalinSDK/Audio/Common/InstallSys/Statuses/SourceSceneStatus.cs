// Stand-in for the vendor SDK's state of a source within a scene.
using System;

namespace GarsalinSDK.Audio.Common.InstallSys.Statuses
{
    /// <summary>The state of a source within a scene.</summary>
    public class SourceSceneStatus
    {
        public Guid SourceId { get; set; }
        public double Gain { get; set; }
        public bool Mute { get; set; }
    }
}
