// Stand-in for the vendor SDK's host application contract.
using System;

namespace GarsalinSDK.MVVM.Interfaces
{
    /// <summary>The application host: start-up state and exit notification.</summary>
    public interface IHostApplication
    {
        /// <summary>True once start-up has completed.</summary>
        bool Started { get; }

        /// <summary>Raised when start-up has completed.</summary>
        event EventHandler<EventArgs> StartupCompleted;

        /// <summary>Raised when the application exits.</summary>
        event EventHandler<ShutdownEventArgs> Exit;
    }
}
