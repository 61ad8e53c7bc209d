// Stand-in for the vendor SDK's update feed contract.
using System;
using System.Threading.Tasks;
using GarsalinSDK.AutoUpdate.Delegates;

namespace GarsalinSDK.AutoUpdate.Interfaces
{
    public interface IAutoUpdaterFeedManager
    {
        event CheckCompletedEventHandler CheckCompleted;

        Task CheckUpdateAsync(bool forced = false);

        Version GetSkippedVersion();

        void SkipVersion(Version version);
    }
}
