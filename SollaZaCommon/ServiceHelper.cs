namespace SollaZaCommon
{
    /// <summary>
    /// The addresses on which the SollaZa service and its clients meet, on this machine only.
    /// </summary>
    public static class ServiceHelper
    {
        #region Constants

        private const string REPLIER_ENDPOINT = "tcp://127.0.0.1:47811";
        private const string PUBLISHER_ENDPOINT = "tcp://127.0.0.1:47812";

        #endregion Constants

        #region Public Methods

        /// <summary>
        /// Address the service binds to answer requests.
        /// </summary>
        public static string GetReplierEndpoint() => REPLIER_ENDPOINT;

        /// <summary>
        /// Address the service binds to publish its status.
        /// </summary>
        public static string GetPublisherEndpoint() => PUBLISHER_ENDPOINT;

        /// <summary>
        /// Address a client sends its requests to: the service's replier.
        /// </summary>
        public static string GetRequestEndpoint() => REPLIER_ENDPOINT;

        /// <summary>
        /// Address a client subscribes to: the service's publisher.
        /// </summary>
        public static string GetSubscriberEndpoint() => PUBLISHER_ENDPOINT;

        #endregion Public Methods
    }
}
