// Stand-in for the vendor SDK's protobuf record of an entity status.
using System.Runtime.Serialization;
using System.Text.Json;

namespace GarsalinSDK.Audio.Entities.Status.Proto
{
    /// <summary>Protobuf record of an entity status: its id and the status as JSON.</summary>
    [DataContract]
    public class pbAudioEntityStatus
    {
        [DataMember(Order = 1)]
        public string Id { get; set; }

        [DataMember(Order = 2)]
        public string Json { get; set; }

        public AudioSystemStatusEntity ToArmonia()
        {
            return JsonSerializer.Deserialize<AudioSystemStatusEntity>(Json);
        }
    }
}
