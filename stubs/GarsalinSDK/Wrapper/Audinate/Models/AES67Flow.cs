// Stand-in for the vendor SDK's AES67 audio flow description.
namespace GarsalinSDK.Wrapper.Audinate.Models
{
    public class AES67Flow
    {
        public string Name { get; set; }

        public int SampleRate { get; set; }

        public int Channels { get; set; }

        public string Encoding { get; set; }
    }
}
