namespace Armonia.UI.Shell
{
    using System;

    /// <summary>
    /// Runs operations that keep the application busy.
    /// </summary>
    public interface IApplicationBusyManager
    {
        /// <summary>Runs <paramref name="operation"/> on a worker task while the application shows busy.</summary>
        void DoAsyncBusyOperation(Action operation);
    }
}
