// Stand-in for the vendor SDK's editable value of an entity: the value set in the application and the one read from the device.

namespace GarsalinSDK.Audio.Entities
{
    /// <summary>A value of an entity: the state edited locally and the state read from the device.</summary>
    public class EntityValue<T>
    {
        public T EditableState { get; set; }
        public T RemoteState { get; set; }
    }
}
