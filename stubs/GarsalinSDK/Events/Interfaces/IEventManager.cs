// Stand-in for the vendor SDK's event log manager contract.
using System;
using GarsalinSDK.Events.Logging;

namespace GarsalinSDK.Events.Interfaces
{
    public interface IEventManager
    {
        /// <summary>
        /// Raised for every entry written to the log.
        /// </summary>
        event EventHandler<EventLogEntry> EntryLogged;

        void StartMonitoring(ISupportEventDrivenCondition source);
    }
}
