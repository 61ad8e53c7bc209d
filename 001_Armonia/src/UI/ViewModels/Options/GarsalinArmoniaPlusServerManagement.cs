namespace Armonia.UI.ViewModels.Options
{
    using Armonia.Model;
    using Caliburn.Micro;
    using SollaZaCommon.Interfaces;

    /// <summary>
    /// Option item of the local ArmoniaPlus server run by the SollaZa service: whether it is
    /// enabled, and its current state.
    /// </summary>
    public class GarsalinArmoniaPlusServerManagement : OptionItem
    {
        #region Fields

        private bool m_serverEnabled;
        private bool m_isServerRunning;

        #endregion

        public GarsalinArmoniaPlusServerManagement()
        {
            IoC.Get<ISollaZaManager>().OnStatusChanged += (s, e) => IsServerRunning = IoC.Get<ISollaZaManager>().IsServerRunning();
        }

        /// <summary>Whether the server runs; stored in the settings.</summary>
        public bool ServerEnabled
        {
            get => m_serverEnabled;
            set { m_serverEnabled = value; NotifyOfPropertyChange(() => ServerEnabled); }
        }

        /// <summary>The last state the service reported.</summary>
        public bool IsServerRunning
        {
            get => m_isServerRunning;
            private set { m_isServerRunning = value; NotifyOfPropertyChange(() => IsServerRunning); }
        }

        public override void ReadOption()
        {
            ServerEnabled = IoC.Get<Host>().GarsalinArmoniaPlusServerEnabled;
            IsServerRunning = IoC.Get<ISollaZaManager>().IsServerRunning();
        }

        public override void WriteOption()
        {
            IoC.Get<Host>().GarsalinArmoniaPlusServerEnabled = ServerEnabled;

            if (ServerEnabled)
                IoC.Get<ISollaZaManager>().RunServer();
            else
                IoC.Get<ISollaZaManager>().StopServer();
        }
    }
}
