// Stand-in for the vendor SDK's provider of the cloud online/offline state.

namespace GarsalinSDK.Audio.Projects.Cloud
{
    /// <summary>Tells whether the cloud service is reachable.</summary>
    public interface IOnlineOfflineProvider
    {
    }
}
