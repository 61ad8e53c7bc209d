// Stand-in for the vendor SDK's archive helper, on System.IO.Compression: archives are written and read as zip.
using System;
using System.IO.Compression;

namespace GarsalinSDK.Compressing.SevenZip
{
    public static class SevenZipHelper
    {
        /// <summary>
        /// Packs the content of <paramref name="folder"/> (with the folder itself when
        /// <paramref name="includeBaseDirectory"/> is set) into <paramref name="archivePath"/>, which lies
        /// outside the folder; no part of a failed archive is left.
        /// </summary>
        public static bool CompressFolder(string folder, string archivePath, bool includeBaseDirectory = false)
        {
            try
            {
                if (System.IO.File.Exists(archivePath))
                    System.IO.File.Delete(archivePath);
                ZipFile.CreateFromDirectory(folder, archivePath, CompressionLevel.Optimal, includeBaseDirectory);
                return true;
            }
            catch (Exception)
            {
                System.IO.File.Delete(archivePath);
                return false;
            }
        }

        /// <summary>
        /// Unpacks <paramref name="archivePath"/> into <paramref name="folder"/>; false when it is not an archive.
        /// </summary>
        public static bool Extract(string archivePath, string folder)
        {
            try
            {
                ZipFile.ExtractToDirectory(archivePath, folder, true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
