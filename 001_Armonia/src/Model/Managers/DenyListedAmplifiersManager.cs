namespace Armonia.Model.Managers
{
    /// <summary>
    /// Keeps the list of the deny-listed amplifiers. The host initializes it once, in the
    /// background, while the application starts.
    /// </summary>
    public sealed class DenyListedAmplifiersManager
    {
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
        /// Initializes the manager. The list starts empty: no amplifier is deny-listed, so there
        /// is nothing to load.
        /// </summary>
        public void EnsureIsInitialized()
        {
        }

        #endregion Public Methods
    }
}
