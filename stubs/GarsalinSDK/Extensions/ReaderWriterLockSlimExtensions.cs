// Stand-in for the vendor SDK's lock helpers: disposable tokens over a ReaderWriterLockSlim.
using System;
using System.Threading;

namespace GarsalinSDK.Extensions
{
    public static class ReaderWriterLockSlimExtensions
    {
        public static Token CreateReadToken(this ReaderWriterLockSlim rwLock) => new Token(rwLock, LockMode.Read);

        public static Token CreateUpgradeableReadToken(this ReaderWriterLockSlim rwLock) => new Token(rwLock, LockMode.UpgradeableRead);

        public static Token CreateWriteToken(this ReaderWriterLockSlim rwLock) => new Token(rwLock, LockMode.Write);

        internal enum LockMode
        {
            Read,
            UpgradeableRead,
            Write,
        }

        /// <summary>
        /// Holds the lock from <see cref="Acquire"/> until it is disposed.
        /// </summary>
        public sealed class Token : IDisposable
        {
            private readonly ReaderWriterLockSlim m_lock;
            private readonly LockMode m_mode;
            private bool m_acquired;

            internal Token(ReaderWriterLockSlim rwLock, LockMode mode)
            {
                m_lock = rwLock;
                m_mode = mode;
            }

            public void Acquire()
            {
                if (m_acquired)
                    return;
                if (m_mode == LockMode.Read)
                    m_lock.EnterReadLock();
                else if (m_mode == LockMode.UpgradeableRead)
                    m_lock.EnterUpgradeableReadLock();
                else
                    m_lock.EnterWriteLock();
                m_acquired = true;
            }

            public void Dispose()
            {
                if (!m_acquired)
                    return;
                m_acquired = false;
                if (m_mode == LockMode.Read)
                    m_lock.ExitReadLock();
                else if (m_mode == LockMode.UpgradeableRead)
                    m_lock.ExitUpgradeableReadLock();
                else
                    m_lock.ExitWriteLock();
            }
        }
    }
}
