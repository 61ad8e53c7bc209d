// Stand-in for the vendor SDK's event data that carries one value.
using System;

namespace GarsalinSDK.Events
{
    /// <summary>Event data carrying one value.</summary>
    public class EventArgsWrapper<T> : EventArgs
    {
        public EventArgsWrapper(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }
}
