// Stand-in for the vendor SDK's speaker preset configuration: the preset values and the picture of the speaker.
using System.Collections.Generic;

namespace GarsalinSDK.Audio.Entities.RoutingLayout
{
    /// <summary>A speaker preset: its values and the picture shown for the speaker.</summary>
    public class SpeakerConfiguration
    {
        public Dictionary<string, string> SpeakerPreset { get; set; }
        public SpeakerImage Image { get; set; } = new SpeakerImage();
    }
}
