// Stand-in for the vendor SDK's fired event data.
using System;

namespace GarsalinSDK.Events
{
    public delegate void GarsalinEventHandler(object sender, GarsalinEvent e);

    public class GarsalinEvent : EventArgs
    {
        public GarsalinEvent(bool active, string eventIdentifier, object[] values)
        {
            Active = active;
            EventIdentifier = eventIdentifier;
            Values = values ?? Array.Empty<object>();
        }

        public bool Active { get; }

        public string EventIdentifier { get; }

        public object[] Values { get; }
    }
}
