// Stand-in for the vendor SDK's thread-safe dictionary, on ConcurrentDictionary.
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace GarsalinSDK.Collections.Threading
{
    public class ThreadSafeDictionary<TKey, TValue> : ConcurrentDictionary<TKey, TValue>
    {
        public ThreadSafeDictionary()
        {
        }

        public ThreadSafeDictionary(IDictionary<TKey, TValue> items) : base(items)
        {
        }
    }
}
