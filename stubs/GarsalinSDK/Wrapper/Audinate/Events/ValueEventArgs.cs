// Stand-in for the vendor SDK's event data carrying one value.
using System;

namespace GarsalinSDK.Wrapper.Audinate.Events
{
    public class ValueEventArgs<T> : EventArgs
    {
        public T Value { get; }
    }
}
