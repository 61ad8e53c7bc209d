// Stand-in for the vendor SDK's machine information helpers.
using System;
using System.Runtime.InteropServices;

namespace GarsalinSDK.Diagnostics
{
    public static class EnvironmentInfo
    {
        /// <summary>
        /// The processor count and architecture, e.g. "8 x X64".
        /// </summary>
        public static string GetProcessorsInfo() => $"{Environment.ProcessorCount} x {RuntimeInformation.ProcessArchitecture}";

        /// <summary>
        /// The bytes of memory available to the process.
        /// </summary>
        public static long GetMemoryInfo() => GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;

        public static string GetFolderPath(Environment.SpecialFolder folder) => Environment.GetFolderPath(folder);
    }
}
