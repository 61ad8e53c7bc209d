// Stand-in for the vendor SDK's auto-updater event handlers.
using GarsalinSDK.AutoUpdate.Event;
using GarsalinSDK.AutoUpdate.Interfaces;

namespace GarsalinSDK.AutoUpdate.Delegates
{
    public delegate void CheckCompletedEventHandler(IAutoUpdaterFeedManager sender, CheckCompletedEventArgs e);

    public delegate void DownloadProgressEventHandler(IAutoUpdaterDownloadManager sender, DownloadProgressEventArgs e);

    public delegate void DownloadCompletedEventHandler(IAutoUpdaterDownloadManager sender, DownloadCompletedEventArgs e);
}
