// Stand-in for the vendor SDK's event condition: the event is set by a fired identifier.
using System;

namespace GarsalinSDK.Events
{
    public class EventDrivenCondition
    {
        public EventDrivenCondition(string eventIdentifier, TimeSpan activationDelay, TimeSpan deactivationDelay)
        {
            EventIdentifier = eventIdentifier;
        }

        public string EventIdentifier { get; }
    }
}
