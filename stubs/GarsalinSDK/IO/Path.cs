// Stand-in for the vendor SDK's path helpers.
using System;
using System.Globalization;

namespace GarsalinSDK.IO
{
    public static class Path
    {
        /// <summary>
        /// A path in <paramref name="folder"/> with a new unique name ending in <paramref name="extension"/>.
        /// </summary>
        public static string GetUniqueFileName(string folder, string extension)
        {
            return System.IO.Path.Combine(folder, Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>
        /// A file name made of the date and time, e.g. 20240131_235959.
        /// </summary>
        public static string GetTimeBasedFileName(DateTime time)
        {
            return time.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
        }
    }
}
