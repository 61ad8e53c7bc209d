// Stand-in for the vendor SDK's speaker preset files (version 3): the whole configuration as JSON.
using System;
using System.IO;
using GarsalinSDK.Audio.Entities.RoutingLayout;
using Newtonsoft.Json;

namespace GarsalinSDK.SpeakerPreset
{
    public static class SpeakerV3Helper
    {
        public static bool Export(string path, SpeakerConfiguration configuration)
        {
            try
            {
                File.WriteAllText(path, JsonConvert.SerializeObject(configuration, Formatting.Indented));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool Import(string path, out SpeakerConfiguration configuration)
        {
            configuration = null;
            try
            {
                configuration = JsonConvert.DeserializeObject<SpeakerConfiguration>(File.ReadAllText(path));
                return configuration != null;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
