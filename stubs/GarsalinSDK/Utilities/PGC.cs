// Stand-in for the vendor SDK's garbage collection helper.
using System;

namespace GarsalinSDK.Utilities
{
    public static class PGC
    {
        /// <summary>
        /// Collects everything, runs the finalizers and collects what they freed.
        /// </summary>
        public static void Collect()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
    }
}
