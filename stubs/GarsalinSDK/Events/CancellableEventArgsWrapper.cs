// Stand-in for the vendor SDK's cancellable event data that carries one value.
namespace GarsalinSDK.Events
{
    /// <summary>Event data carrying one value; a handler may cancel the change.</summary>
    public class CancellableEventArgsWrapper<T> : EventArgsWrapper<T>
    {
        public CancellableEventArgsWrapper(T value)
            : base(value)
        { }

        public bool Cancel { get; set; }
    }
}
