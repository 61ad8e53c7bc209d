// Stand-in for the vendor SDK's archive helper, on System.IO.Compression: archives are written and read as zip.
using System;
using System.IO;
using System.IO.Compression;

namespace GarsalinSDK.Compressing.SevenZip
{
    public static class SevenZipHelper
    {
        /// <summary>
        /// Packs the content of <paramref name="folder"/> (with the folder itself when
        /// <paramref name="includeBaseDirectory"/> is set) into <paramref name="archivePath"/>,
        /// empty folders included. The archive may lie inside the folder; it is not packed into itself.
        /// </summary>
        public static bool CompressFolder(string folder, string archivePath, bool includeBaseDirectory = false)
        {
            try
            {
                if (System.IO.File.Exists(archivePath))
                    System.IO.File.Delete(archivePath);
                string fullFolder = Path.TrimEndingDirectorySeparator(Path.GetFullPath(folder));
                string root = includeBaseDirectory ? Path.GetDirectoryName(fullFolder) : fullFolder;
                string archiveFullPath = Path.GetFullPath(archivePath);
                using var archive = ZipFile.Open(archivePath, ZipArchiveMode.Create);
                if (includeBaseDirectory)
                    archive.CreateEntry(Path.GetFileName(fullFolder) + "/");
                foreach (string entry in Directory.EnumerateFileSystemEntries(fullFolder, "*", SearchOption.AllDirectories))
                {
                    string name = Path.GetRelativePath(root, entry).Replace('\\', '/');
                    if (Directory.Exists(entry))
                        archive.CreateEntry(name + "/");
                    else if (entry != archiveFullPath)
                        archive.CreateEntryFromFile(entry, name, CompressionLevel.Optimal);
                }
                return true;
            }
            catch (Exception)
            {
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
