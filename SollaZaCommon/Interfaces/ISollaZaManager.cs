using System;
using GarsalinSDK.Services.Enums;

namespace SollaZaCommon.Interfaces
{
    /// <summary>
    /// The desktop program's client of the SollaZa service.
    /// </summary>
    public interface ISollaZaManager
    {
        /// <summary>
        /// Raised when the service reports a status other than the last one.
        /// </summary>
        event EventHandler<EnableStatus> OnStatusChanged;

        /// <summary>
        /// The last status the service reported.
        /// </summary>
        bool IsServerRunning();

        /// <summary>
        /// Queues the request that starts the server.
        /// </summary>
        void RunServer();

        /// <summary>
        /// Queues the request that stops the server.
        /// </summary>
        void StopServer();
    }
}
