// Stand-in for the vendor SDK's thread-safe dictionary that reports its changes.
using System.Collections.Specialized;

namespace GarsalinSDK.Collections.Threading
{
    public class ThreadSafeObservableDictionary<TKey, TValue> : ThreadSafeDictionary<TKey, TValue>, INotifyCollectionChanged
    {
#pragma warning disable CS0067
        public event NotifyCollectionChangedEventHandler CollectionChanged;
#pragma warning restore CS0067
    }
}
