// Stand-in for the vendor SDK's value guarded by a lock.
using System.Threading;

namespace GarsalinSDK
{
    public class ThreadSafe<T>
    {
        public ThreadSafe(T value)
        {
            Value = value;
        }

        public ReaderWriterLockSlim Lock { get; } = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        public T Value { get; set; }
    }
}
