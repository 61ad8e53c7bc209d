// Stand-in for the vendor SDK's thread-safe list that reports its changes.
using System;
using System.Collections.Specialized;

namespace GarsalinSDK.Collections.Threading
{
    public class ThreadSafeObservableList<T> : ThreadSafeList<T>, INotifyCollectionChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Every change is reported as a reset, once the lock is released.
        /// </summary>
        protected override void Write(Action write)
        {
            base.Write(write);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
