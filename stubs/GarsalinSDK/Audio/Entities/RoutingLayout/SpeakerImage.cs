// Stand-in for the vendor SDK's picture of a speaker preset.

namespace GarsalinSDK.Audio.Entities.RoutingLayout
{
    /// <summary>The picture of a speaker preset; a custom one waits in a temp file until exported.</summary>
    public class SpeakerImage
    {
        public string TempFilePath { get; private set; }
        public string CustomImageName { get; private set; }
        public SpeakerImageSize CustomImageSize { get; set; }

        public void SetCustomImage(string path, string name)
        {
            TempFilePath = path;
            CustomImageName = name;
        }
    }
}
