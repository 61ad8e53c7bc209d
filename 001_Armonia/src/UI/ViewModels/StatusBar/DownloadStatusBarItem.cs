namespace Armonia.UI.ViewModels.StatusBar
{
    using System;

    /// <summary>
    /// Status bar item of the update download.
    /// </summary>
    public class DownloadStatusBarItem : StatusBarItem
    {
        #region Fields

        private bool m_downloadInProgress;
        private string m_downloadMessage;
        private int m_downloadPercentage;
        private bool m_downloadIsIndeterminate;

        #endregion

        public DownloadStatusBarItem(Guid id)
            : base(id)
        {
        }

        /// <summary>True while downloading.</summary>
        public bool DownloadInProgress
        {
            get => m_downloadInProgress;
            set { m_downloadInProgress = value; NotifyOfPropertyChange(() => DownloadInProgress); }
        }

        /// <summary>True once the download completed.</summary>
        public bool DownloadSuccessfully { get; set; }

        /// <summary>Text of the download state.</summary>
        public string DownloadMessage
        {
            get => m_downloadMessage;
            set { m_downloadMessage = value; NotifyOfPropertyChange(() => DownloadMessage); }
        }

        /// <summary>Progress, 0 to 100.</summary>
        public int DownloadPercentage
        {
            get => m_downloadPercentage;
            set { m_downloadPercentage = value; NotifyOfPropertyChange(() => DownloadPercentage); }
        }

        /// <summary>True when the progress is unknown.</summary>
        public bool DownloadIsIndeterminate
        {
            get => m_downloadIsIndeterminate;
            set { m_downloadIsIndeterminate = value; NotifyOfPropertyChange(() => DownloadIsIndeterminate); }
        }
    }
}
