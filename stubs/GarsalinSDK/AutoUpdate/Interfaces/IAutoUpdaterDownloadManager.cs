// Stand-in for the vendor SDK's update download contract.
using System.Threading.Tasks;
using GarsalinSDK.AutoUpdate.Delegates;

namespace GarsalinSDK.AutoUpdate.Interfaces
{
    public interface IAutoUpdaterDownloadManager
    {
        event DownloadProgressEventHandler DownloadProgress;

        event DownloadCompletedEventHandler DownloadCompleted;

        Task DoDownloadAsync(IVersionDetails version);
    }
}
