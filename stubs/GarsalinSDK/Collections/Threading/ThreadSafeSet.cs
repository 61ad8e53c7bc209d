// Stand-in for the vendor SDK's thread-safe set.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GarsalinSDK.Collections.Threading
{
    public class ThreadSafeSet<T> : IReadOnlyCollection<T>
    {
        private readonly HashSet<T> m_items = new HashSet<T>();

        public ReaderWriterLockSlim Lock { get; } = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        public int Count
        {
            get
            {
                Lock.EnterReadLock();
                try { return m_items.Count; } finally { Lock.ExitReadLock(); }
            }
        }

        /// <summary>
        /// Adds <paramref name="item"/> unless it is there already.
        /// </summary>
        public bool TryAdd(T item)
        {
            Lock.EnterWriteLock();
            try { return m_items.Add(item); } finally { Lock.ExitWriteLock(); }
        }

        public bool Contains(T item)
        {
            Lock.EnterReadLock();
            try { return m_items.Contains(item); } finally { Lock.ExitReadLock(); }
        }

        public IEnumerator<T> GetEnumerator()
        {
            Lock.EnterReadLock();
            try { return m_items.ToList().GetEnumerator(); } finally { Lock.ExitReadLock(); }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
