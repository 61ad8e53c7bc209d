// Stand-in for the vendor SDK's remoteable component contract: a value of an entity mirrored on a device.
namespace GarsalinSDK.Entities.Components
{
    /// <summary>A value of an entity mirrored on a device.</summary>
    public interface IRemoteableComponent
    {
        object RemoteState { get; }
        object RawRemoteState { get; }
        string GetComponentPath();
    }
}
