// Stand-in for the vendor SDK's saved status of one device linked to the workspace.

namespace GarsalinSDK.Audio.Entities.Status
{
    /// <summary>The saved description of one device and the entity it was linked to.</summary>
    public class AudioSystemStatusRemoteEntity
    {
        public string EntityGuid { get; set; }
        public string LinkId { get; set; }
        public string UniqueId { get; set; }
        public string CommunicationId { get; set; }
        public string ProtocolId { get; set; }
        public string ModelId { get; set; }
        public string EasySwapId { get; set; }
        public string Serial { get; set; }

        /// <summary>The saved serial number, or null when none was saved.</summary>
        public string TryGetSerial()
        {
            return string.IsNullOrEmpty(Serial) ? null : Serial;
        }
    }
}
