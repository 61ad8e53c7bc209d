namespace Armonia.Model.Managers
{
    /// <summary>
    /// Keeps the list of the deny-listed amplifiers. The host initializes it once, in the
    /// background, while the application starts.
    /// </summary>
    public sealed class DenyListedAmplifiersManager
    {
        #region Fields

        private readonly object m_lock = new object();

        private bool m_isInitialized;

        #endregion Fields

        #region Constructors

        private DenyListedAmplifiersManager()
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the single instance of the manager.
        /// </summary>
        public static DenyListedAmplifiersManager Instance { get; } = new DenyListedAmplifiersManager();

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Initializes the manager the first time it is called; later calls do nothing. The list
        /// starts empty: no amplifier is deny-listed.
        /// </summary>
        public void EnsureIsInitialized()
        {
            lock (m_lock)
            {
                if (m_isInitialized)
                    return;

                m_isInitialized = true;
            }
        }

        #endregion Public Methods
    }
}
