// Stand-in for the vendor SDK's folder helpers.
using System;
using System.Collections.Generic;
using System.IO;

namespace GarsalinSDK.IO
{
    public static class Directory
    {
        /// <summary>
        /// Orders files from the oldest to the newest by creation time.
        /// </summary>
        public sealed class FileCreationTimeComparer : IComparer<FileInfo>
        {
            public static readonly FileCreationTimeComparer Default = new FileCreationTimeComparer();

            public int Compare(FileInfo x, FileInfo y) => Nullable.Compare(x?.CreationTimeUtc, y?.CreationTimeUtc);
        }

        /// <summary>
        /// Creates the folder when it is missing.
        /// </summary>
        public static void Ensure(string path)
        {
            System.IO.Directory.CreateDirectory(path);
        }

        public static IEnumerable<string> EnumerateDirectories(string path, string searchPattern = "*")
        {
            return System.IO.Directory.Exists(path) ? System.IO.Directory.EnumerateDirectories(path, searchPattern) : Array.Empty<string>();
        }

        public static IEnumerable<FileInfo> GetFileInfos(string path, string searchPattern, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            return System.IO.Directory.Exists(path) ? new DirectoryInfo(path).GetFiles(searchPattern, searchOption) : Array.Empty<FileInfo>();
        }

        /// <summary>
        /// Copies the folder and everything in it; false when anything fails.
        /// </summary>
        public static bool TryCopy(string source, string destination, bool overwrite)
        {
            try
            {
                Ensure(destination);
                foreach (string file in System.IO.Directory.GetFiles(source))
                    System.IO.File.Copy(file, System.IO.Path.Combine(destination, System.IO.Path.GetFileName(file)), overwrite);
                foreach (string folder in System.IO.Directory.GetDirectories(source))
                {
                    if (!TryCopy(folder, System.IO.Path.Combine(destination, System.IO.Path.GetFileName(folder)), overwrite))
                        return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool TryDelete(string path, bool recursive)
        {
            try
            {
                if (System.IO.Directory.Exists(path))
                    System.IO.Directory.Delete(path, recursive);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
