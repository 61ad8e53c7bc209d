// Stand-in for the vendor SDK's package installer: a package is unpacked into a folder of its name under the plugins folder.
using System;
using System.IO;
using System.IO.Compression;
using GarsalinSDK.PackageManager.Package;
using GarsalinSDK.Plugins;

namespace GarsalinSDK.PackageManager
{
    public class PackageManager
    {
        private IPluginHost m_host;

        public static PackageManager Instance { get; } = new PackageManager();

        public void Configure(IPluginHost host)
        {
            m_host = host;
        }

        /// <summary>
        /// Unpacks the package <paramref name="path"/>; a package without a readable manifest is refused.
        /// </summary>
        public InstallationResult InstallPackage(string path)
        {
            PackageManifest manifest = PackageManifest.Import(path);
            if (manifest == null || m_host == null || string.IsNullOrWhiteSpace(manifest.Name))
                return new InstallationResult(false, false);
            try
            {
                ZipFile.ExtractToDirectory(path, System.IO.Path.Combine(m_host.PluginsDirectory, System.IO.Path.GetFileName(manifest.Name)), true);
                return new InstallationResult(true, manifest.RestartRequired);
            }
            catch (Exception)
            {
                return new InstallationResult(false, false);
            }
        }
    }
}
