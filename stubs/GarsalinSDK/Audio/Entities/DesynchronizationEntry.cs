// Stand-in for the vendor SDK's one value of an entity that differs from its device.

namespace GarsalinSDK.Audio.Entities
{
    /// <summary>One value that differs between the entity and its device.</summary>
    public class DesynchronizationEntry
    {
        public string Description { get; set; }
        public object LocalValue { get; set; }
        public object RemoteValue { get; set; }
    }
}
