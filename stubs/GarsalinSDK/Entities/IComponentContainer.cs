// Stand-in for the vendor SDK's component container: an object made of components whose status can be saved.
using GarsalinSDK.Audio.Entities.Status;

namespace GarsalinSDK.Entities
{
    /// <summary>An object made of components whose status can be saved and restored.</summary>
    public interface IComponentContainer
    {
        string ContainerName { get; }

        AudioSystemStatusEntity GetStatusTree(bool includeStatusProperties, StatusOperation statusOperation, string containerName = null);

        bool SetStatusTree(AudioSystemStatusEntity status, bool includeStatusProperties, bool setOnLocalHost = false, StatusOperation statusOperation = StatusOperation.Data);

        bool IsValidTarget(AudioSystemStatusEntity status, bool isActiveStateAware = false);
    }
}
