// Stand-in for the vendor SDK's zip helper, on System.IO.Compression.
using System.IO.Compression;

namespace GarsalinSDK.IO
{
    public static class SharpZipLibHelper
    {
        /// <summary>
        /// Unpacks the zip file <paramref name="archivePath"/> into <paramref name="folder"/>; protected
        /// archives are not supported, so <paramref name="password"/> must be null.
        /// </summary>
        public static void Extract(string archivePath, string folder, string password)
        {
            ZipFile.ExtractToDirectory(archivePath, folder, true);
        }
    }
}
