// Stand-in for the vendor SDK's event e-mail notification base: hands each logged entry to NotifyEvents; keeps no targets.
using System.Collections.Generic;
using System.Threading.Tasks;
using GarsalinSDK.Events.Interfaces;
using GarsalinSDK.Events.Logging;
using GarsalinSDK.Events.Models;

namespace GarsalinSDK.Events.Manager
{
    public abstract class BaseEventNotificationManager : IEventNotificationManager
    {
        protected BaseEventNotificationManager(int maxQueueLength, int sendTimeout)
        {
        }

        /// <summary>
        /// The recipients of the notifications.
        /// </summary>
        protected List<EventNotificationTarget> Targets { get; } = new List<EventNotificationTarget>();

        public void SetTargetsStorePath(string path)
        {
        }

        public void SetUnsentEventsStorePath(string path)
        {
        }

        public void StartMonitoring(IEventManager eventManager)
        {
            eventManager.EntryLogged += (sender, entry) => _ = NotifyEvents(new List<EventLogEntry> { entry });
        }

        public void SignalShutdown()
        {
        }

        protected abstract Task<bool> NotifyEvents(List<EventLogEntry> events);
    }
}
