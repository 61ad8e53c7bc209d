// Stand-in for the vendor SDK's task helpers: wait for a result without holding the caller's context.
using System;
using System.Threading.Tasks;

namespace GarsalinSDK.Extensions
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Runs <paramref name="start"/> on the pool and waits for its result.
        /// </summary>
        public static T SafeGetResult<T>(Func<Task<T>> start)
        {
            return Task.Run(start).GetAwaiter().GetResult();
        }

        public static T SafeGetResult<T>(this Task<T> task)
        {
            return Task.Run(() => task).GetAwaiter().GetResult();
        }
    }
}
