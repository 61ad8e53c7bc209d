// Stand-in for the vendor SDK's update feed reader: no update feed can be reached here, so every check reports that it could not be made.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using GarsalinSDK.AutoUpdate.Delegates;
using GarsalinSDK.AutoUpdate.Event;
using GarsalinSDK.AutoUpdate.Interfaces;

namespace GarsalinSDK.AutoUpdate
{
    public abstract class AutoUpdaterFeedManager : IAutoUpdaterFeedManager
    {
        public event CheckCompletedEventHandler CheckCompleted;

        protected virtual bool SupportsPublicBeta => false;

        /// <summary>
        /// Reports that the check could not be made: no update feed can be reached.
        /// </summary>
        public Task CheckUpdateAsync(bool forced = false)
        {
            CheckCompleted?.Invoke(this, new CheckCompletedEventArgs { Success = false, WasForced = forced });
            return Task.CompletedTask;
        }

        /// <summary>
        /// The version the user chose to skip, read from <see cref="GetLastSkippedVersionFile"/>.
        /// </summary>
        public Version GetSkippedVersion()
        {
            string file = GetLastSkippedVersionFile();
            return File.Exists(file) && Version.TryParse(File.ReadAllText(file).Trim(), out Version version) ? version : null;
        }

        public void SkipVersion(Version version)
        {
            File.WriteAllText(GetLastSkippedVersionFile(), version?.ToString() ?? string.Empty);
        }

        protected abstract string GetOfficialFeedUrlFormat();

        protected abstract string GetAlphaFeedUrlFormat();

        protected abstract string GetBetaFeedUrlFormat();

        protected abstract string GetPublicBetaFeedUrlFormat();

        protected abstract string GetRcFeedUrlFormat();

        protected abstract string GetLastSkippedVersionFile();

        protected virtual void OnDownloadRequestCreated(HttpRequestMessage request)
        {
        }
    }
}
