// Stand-in for the vendor SDK's thread-safe list: every access holds its lock, enumeration walks a copy.
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace GarsalinSDK.Collections.Threading
{
    public class ThreadSafeList<T> : IList<T>, IReadOnlyList<T>
    {
        private readonly List<T> m_items = new List<T>();

        /// <summary>
        /// The lock of the list; it may be taken again by the thread that holds it.
        /// </summary>
        public ReaderWriterLockSlim Lock { get; } = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        public int Count => Read(() => m_items.Count);

        public bool IsReadOnly => false;

        public T this[int index]
        {
            get => Read(() => m_items[index]);
            set => Write(() => m_items[index] = value);
        }

        public void Add(T item) => Write(() => m_items.Add(item));

        public void Insert(int index, T item) => Write(() => m_items.Insert(index, item));

        public bool Remove(T item)
        {
            bool removed = false;
            Write(() => removed = m_items.Remove(item));
            return removed;
        }

        public void RemoveAt(int index) => Write(() => m_items.RemoveAt(index));

        public void RemoveRange(IEnumerable<T> items)
        {
            Write(() =>
            {
                foreach (T item in items)
                    m_items.Remove(item);
            });
        }

        public void Clear() => Write(m_items.Clear);

        public bool Contains(T item) => Read(() => m_items.Contains(item));

        public int IndexOf(T item) => Read(() => m_items.IndexOf(item));

        public void CopyTo(T[] array, int arrayIndex) => Read(() => { m_items.CopyTo(array, arrayIndex); return 0; });

        public ThreadSafeReadOnlyList<T> AsReadOnly() => new ThreadSafeReadOnlyList<T>(this);

        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)Read(() => m_items.ToArray())).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        protected TResult Read<TResult>(System.Func<TResult> read)
        {
            Lock.EnterReadLock();
            try
            {
                return read();
            }
            finally
            {
                Lock.ExitReadLock();
            }
        }

        protected virtual void Write(System.Action write)
        {
            Lock.EnterWriteLock();
            try
            {
                write();
            }
            finally
            {
                Lock.ExitWriteLock();
            }
        }
    }
}
