// Stand-in for the vendor SDK's package manifest: the manifest.json entry of a package (a zip file).
using System;
using System.IO;
using System.IO.Compression;
using Newtonsoft.Json;

namespace GarsalinSDK.PackageManager.Package
{
    public class PackageManifest
    {
        public const string ENTRY_NAME = "manifest.json";

        public string Name { get; set; }

        public bool RestartRequired { get; set; }

        /// <summary>
        /// The manifest of the package <paramref name="path"/>, or null when it has none or cannot be read.
        /// </summary>
        public static PackageManifest Import(string path)
        {
            try
            {
                using (ZipArchive archive = ZipFile.OpenRead(path))
                {
                    ZipArchiveEntry entry = archive.GetEntry(ENTRY_NAME);
                    if (entry == null)
                        return null;
                    using (var reader = new StreamReader(entry.Open()))
                        return JsonConvert.DeserializeObject<PackageManifest>(reader.ReadToEnd());
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
