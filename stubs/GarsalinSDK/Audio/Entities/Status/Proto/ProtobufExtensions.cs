// Stand-in for the vendor SDK's conversions of statuses to their protobuf records.
using System.Text.Json;
using GarsalinSDK.Entities;

namespace GarsalinSDK.Audio.Entities.Status.Proto
{
    /// <summary>Turns statuses into their protobuf records.</summary>
    public static class ProtobufExtensions
    {
        public static pbBlockStatus ToProtobuf(this BaseStatus status)
        {
            return new pbBlockStatus { Id = status.Id, Json = JsonSerializer.Serialize(status) };
        }

        public static pbAudioEntityStatus ToProtobuf(this AudioSystemStatusEntity status)
        {
            return new pbAudioEntityStatus { Id = status.Id, Json = JsonSerializer.Serialize(status) };
        }

        public static pbAudioRemoteEntityStatus ToProtobuf(this AudioSystemStatusRemoteEntity status)
        {
            return new pbAudioRemoteEntityStatus { Id = status.UniqueId, Json = JsonSerializer.Serialize(status) };
        }
    }
}
