// Stand-in for the vendor SDK's auto-updater: with no downloaded setup it never starts an update.
using GarsalinSDK.AutoUpdate.Enums;
using GarsalinSDK.AutoUpdate.Interfaces;

namespace GarsalinSDK.AutoUpdate
{
    public class AutoUpdater : IAutoUpdater
    {
        public AutoUpdater(IAutoUpdaterFeedManager feedManager, IAutoUpdaterDownloadManager downloadManager)
        {
            FeedManager = feedManager;
            DownloadManager = downloadManager;
        }

        public IAutoUpdaterFeedManager FeedManager { get; }

        public IAutoUpdaterDownloadManager DownloadManager { get; }

        public AutoUpdaterStatus CurrentUpdateStatus => AutoUpdaterStatus.Idle;

        /// <summary>
        /// False: no setup was downloaded.
        /// </summary>
        public bool CanStartAutoUpdate() => false;

        public void StartAutoUpdate()
        {
        }

        /// <summary>
        /// The arguments the downloaded setup would be started with.
        /// </summary>
        protected virtual string GetAutoUpdateSetupArguments() => "/SILENT";
    }
}
