// Stand-in for the vendor SDK's task start helpers.
using System;
using System.Threading.Tasks;

namespace GarsalinSDK.Extensions
{
    public static class TaskFactoryExtensions
    {
        /// <summary>
        /// Starts <paramref name="action"/> on a thread of its own, outside the pool.
        /// </summary>
        public static Task StartNewSingle(this TaskFactory factory, Action action)
        {
            return factory.StartNew(action, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Starts <paramref name="action"/> as a child of the running task, if any.
        /// </summary>
        public static Task StartNewRecursive(this TaskFactory factory, Action action)
        {
            return factory.StartNew(action, TaskCreationOptions.AttachedToParent);
        }
    }
}
