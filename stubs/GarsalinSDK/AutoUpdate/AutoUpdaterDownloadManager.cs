// Stand-in for the vendor SDK's update downloader: there is never a new version, so nothing is downloaded.
using System.Net.Http;
using System.Threading.Tasks;
using GarsalinSDK.AutoUpdate.Delegates;
using GarsalinSDK.AutoUpdate.Event;
using GarsalinSDK.AutoUpdate.Interfaces;

namespace GarsalinSDK.AutoUpdate
{
    public class AutoUpdaterDownloadManager : IAutoUpdaterDownloadManager
    {
#pragma warning disable CS0067
        public event DownloadProgressEventHandler DownloadProgress;
#pragma warning restore CS0067

        public event DownloadCompletedEventHandler DownloadCompleted;

        /// <summary>
        /// Reports a failed download: no setup is fetched.
        /// </summary>
        public Task DoDownloadAsync(IVersionDetails version)
        {
            DownloadCompleted?.Invoke(this, new DownloadCompletedEventArgs { Success = false });
            return Task.CompletedTask;
        }

        protected virtual void OnDownloadRequestCreated(HttpRequestMessage request)
        {
        }
    }
}
