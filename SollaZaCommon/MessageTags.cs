namespace SollaZaCommon
{
    /// <summary>
    /// The tags that route the service's messages.
    /// </summary>
    public static class MessageTags
    {
        /// <summary>
        /// Request that enables or disables the server.
        /// </summary>
        public const string EnableServer = "ES";

        /// <summary>
        /// Published status of the server.
        /// </summary>
        public const string ServerStatus = "SS";
    }
}
