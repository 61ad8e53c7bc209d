// Stand-in for the vendor SDK's reader of speaker preset files (version 2), as written by SpeakerV2Writer.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using GarsalinSDK.Audio.Entities.RoutingLayout;

namespace GarsalinSDK.SpeakerPreset
{
    public static class SpeakerV2Helper
    {
        public static bool Import(string path, out SpeakerConfiguration configuration)
        {
            configuration = null;
            try
            {
                var preset = new Dictionary<string, string>();
                foreach (XElement value in XDocument.Load(path).Root.Elements(SpeakerV2Writer.VALUE))
                    preset[(string)value.Attribute(SpeakerV2Writer.KEY)] = value.Value;
                configuration = new SpeakerConfiguration { SpeakerPreset = preset };
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
