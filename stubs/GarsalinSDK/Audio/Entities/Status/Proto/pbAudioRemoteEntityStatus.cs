// Stand-in for the vendor SDK's protobuf record of a linked device status.
using System.Runtime.Serialization;
using System.Text.Json;

namespace GarsalinSDK.Audio.Entities.Status.Proto
{
    /// <summary>Protobuf record of a linked device: its id and the status as JSON.</summary>
    [DataContract]
    public class pbAudioRemoteEntityStatus
    {
        [DataMember(Order = 1)]
        public string Id { get; set; }

        [DataMember(Order = 2)]
        public string Json { get; set; }

        public AudioSystemStatusRemoteEntity ToArmonia()
        {
            return JsonSerializer.Deserialize<AudioSystemStatusRemoteEntity>(Json);
        }
    }
}
