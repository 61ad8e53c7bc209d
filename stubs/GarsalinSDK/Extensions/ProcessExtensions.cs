// Stand-in for the vendor SDK's process extension helpers.
using System.Diagnostics;

namespace GarsalinSDK.Extensions
{
    public static class ProcessExtensions
    {
        /// <summary>
        /// Asks the process to close its main window and waits up to <paramref name="timeout"/>
        /// milliseconds; a process that has not exited by then is killed.
        /// </summary>
        public static void CloseOrThenKill(this Process process, int timeout)
        {
            if (process.HasExited)
                return;
            if (process.CloseMainWindow() && process.WaitForExit(timeout))
                return;
            process.Kill(true);
            process.WaitForExit(timeout);
        }

        /// <summary>
        /// The memory the process holds privately, in megabytes (whole MB), as its callers log and compare it.
        /// </summary>
        public static long GetUsedMemory(this Process process)
        {
            process.Refresh();
            return process.PrivateMemorySize64 / (1024 * 1024);
        }
    }
}
