namespace Armonia.DataMining
{
    #region Using Directives

    using System;

    using GarsalinSDK.DataMining.Interfaces;

    #endregion Using Directives

    /// <summary>
    /// Accompanies the host's tracked information for the length of the session. The host creates it
    /// once its tracked information exists and disposes it at exit, after the last data were added.
    /// The tracked information is not sent anywhere: the collection service is not part of the
    /// application.
    /// </summary>
    public sealed class DataMiningManager : IDisposable
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DataMiningManager"/> class.
        /// </summary>
        /// <param name="host">The host that collects the tracked information.</param>
        public DataMiningManager(ISupportDataMining host)
        {
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Ends the session.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion Public Methods
    }
}
