// Stand-in for the vendor SDK's file helpers.
using System;

namespace GarsalinSDK.IO
{
    public static class File
    {
        /// <summary>
        /// Copies the file; false when it fails.
        /// </summary>
        public static bool TryCopy(string source, string destination, bool overwrite = false)
        {
            try
            {
                System.IO.File.Copy(source, destination, overwrite);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
