// Stand-in for the vendor SDK's temporary files manager: one temporary folder per process.
using System;

namespace GarsalinSDK.IO
{
    public static class TempManager
    {
        private static readonly Lazy<string> s_folder = new Lazy<string>(() =>
        {
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "GarsalinSDK", Environment.ProcessId.ToString());
            Directory.Ensure(folder);
            return folder;
        });

        public static string GetTempFolder() => s_folder.Value;

        public static string GetUniqueTempFolder()
        {
            string folder = System.IO.Path.Combine(GetTempFolder(), Guid.NewGuid().ToString("N"));
            Directory.Ensure(folder);
            return folder;
        }

        public static string GetUniqueTempFileName(string extension) => Path.GetUniqueFileName(GetTempFolder(), extension);

        /// <summary>
        /// Deletes the temporary folder of the process.
        /// </summary>
        public static void DeInit()
        {
            if (s_folder.IsValueCreated)
                Directory.TryDelete(s_folder.Value, true);
        }
    }
}
