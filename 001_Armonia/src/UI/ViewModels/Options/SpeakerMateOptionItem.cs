namespace Armonia.UI.ViewModels.Options
{
    using System;
    using Armonia.Model;
    using Caliburn.Micro;
    using GarsalinSDK.Interfaces;

    /// <summary>
    /// Option item of the SpeakerMate settings: how often and in which mode the speaker checks
    /// refresh their readings.
    /// </summary>
    public class SpeakerMateOptionItem : OptionItem
    {
        #region Fields

        private int m_refreshInterval;
        private SpeakerMateRefreshMode m_refreshMode;

        #endregion

        /// <summary>The refresh modes to choose from.</summary>
        public SpeakerMateRefreshMode[] RefreshModes { get; } = Enum.GetValues<SpeakerMateRefreshMode>();

        /// <summary>Time between two refreshes; stored in the settings.</summary>
        public int RefreshInterval
        {
            get => m_refreshInterval;
            set { m_refreshInterval = value; NotifyOfPropertyChange(() => RefreshInterval); }
        }

        public SpeakerMateRefreshMode RefreshMode
        {
            get => m_refreshMode;
            set { m_refreshMode = value; NotifyOfPropertyChange(() => RefreshMode); }
        }

        public override void ReadOption()
        {
            var host = IoC.Get<Host>();
            RefreshInterval = host.SpeakerMateRefreshInterval;
            RefreshMode = host.SpeakerMateRefreshMode;
        }

        public override void WriteOption()
        {
            var host = IoC.Get<Host>();
            host.SpeakerMateRefreshInterval = RefreshInterval;
            host.SpeakerMateRefreshMode = RefreshMode;
        }
    }
}
