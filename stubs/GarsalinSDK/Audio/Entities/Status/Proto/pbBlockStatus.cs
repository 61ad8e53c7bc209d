// Stand-in for the vendor SDK's protobuf record of a plugin or feature status.
using System.Runtime.Serialization;
using System.Text.Json;
using GarsalinSDK.Entities;

namespace GarsalinSDK.Audio.Entities.Status.Proto
{
    /// <summary>Protobuf record of a plugin or feature status: its id and the status as JSON.</summary>
    [DataContract]
    public class pbBlockStatus
    {
        [DataMember(Order = 1)]
        public string Id { get; set; }

        [DataMember(Order = 2)]
        public string Json { get; set; }

        public BaseStatus ToArmonia()
        {
            return JsonSerializer.Deserialize<BaseStatus>(Json);
        }
    }
}
