// Stand-in for the vendor SDK's auto-updater contract.
using GarsalinSDK.AutoUpdate.Enums;

namespace GarsalinSDK.AutoUpdate.Interfaces
{
    public interface IAutoUpdater
    {
        IAutoUpdaterFeedManager FeedManager { get; }

        IAutoUpdaterDownloadManager DownloadManager { get; }

        AutoUpdaterStatus CurrentUpdateStatus { get; }

        bool CanStartAutoUpdate();

        void StartAutoUpdate();
    }
}
