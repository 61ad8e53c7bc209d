// Stand-in for the vendor SDK's macOS application bundle information.
using System.IO;

namespace GarsalinSDK.Utilities
{
    public class MacOSBundleInfo
    {
        public MacOSBundleInfo(string basePath)
        {
            // A bundled program runs from <name>.app/Contents/MacOS; its resources sit in Contents/Resources.
            DirectoryInfo contents = new DirectoryInfo(basePath.TrimEnd(Path.DirectorySeparatorChar)).Parent;
            ResourcesDirectory = contents == null ? basePath : Path.Combine(contents.FullName, "Resources");
        }

        public string ResourcesDirectory { get; }

        public bool IsBundled() => Directory.Exists(ResourcesDirectory) && ResourcesDirectory.Contains(".app" + Path.DirectorySeparatorChar);
    }
}
