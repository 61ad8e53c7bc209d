// Stand-in for the vendor SDK's read-only view of a thread-safe list.
using System.Collections;
using System.Collections.Generic;

namespace GarsalinSDK.Collections.Threading
{
    public class ThreadSafeReadOnlyList<T> : IReadOnlyList<T>
    {
        private readonly ThreadSafeList<T> m_list;

        public ThreadSafeReadOnlyList(ThreadSafeList<T> list)
        {
            m_list = list;
        }

        public int Count => m_list.Count;

        public T this[int index] => m_list[index];

        public IEnumerator<T> GetEnumerator() => m_list.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
