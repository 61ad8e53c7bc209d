// Stand-in for the vendor SDK's application information base: names, folders and version of the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using GarsalinSDK.Interfaces;
using GarsalinSDK.Versioning;

namespace GarsalinSDK.Utilities
{
    public abstract class BaseApplicationInfo : IApplicationInfo
    {
        /// <summary>
        /// Fills the folders of <paramref name="name"/> by <paramref name="company"/>, creates the data
        /// folder and hands the version and release channel to <see cref="VersionHandler"/>.
        /// </summary>
        protected BaseApplicationInfo(string name, string company)
        {
            Name = name;
            Company = company;
            BasePath = AppContext.BaseDirectory;
            CompanyAppDataDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), company);
            AppDataDirectory = Path.Combine(CompanyAppDataDirectory, name);
            string commonDocs = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
            if (string.IsNullOrEmpty(commonDocs))
                commonDocs = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            CommonDocsDirectory = Path.Combine(commonDocs, company, name);
            Directory.CreateDirectory(AppDataDirectory);
            MacOSBundleInfo = new MacOSBundleInfo(BasePath);

            Version = Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(1, 0, 0, 0);
            BuildType = GetVersionType();
            VersionHandler.Version = Version;
            VersionHandler.GlobalVersion = GetGlobalVersion(Version);
            VersionHandler.Type = BuildType;
        }

        public string Name { get; }

        public string Company { get; }

        public string BasePath { get; }

        public string AppDataDirectory { get; }

        public string CompanyAppDataDirectory { get; }

        public string CommonDocsDirectory { get; }

        public Version Version { get; }

        public VersionType BuildType { get; }

        public string VersionSuffix => VersionHandler.ToSuffix(BuildType);

        /// <summary>
        /// The year the program was first published; the build date unless a program says otherwise.
        /// </summary>
        public virtual DateTime CopyrightStartDate => CopyrightEndDate;

        /// <summary>
        /// The date the program's assembly was built.
        /// </summary>
        public virtual DateTime CopyrightEndDate
        {
            get
            {
                string location = Assembly.GetEntryAssembly()?.Location;
                return string.IsNullOrEmpty(location) ? DateTime.Today : System.IO.File.GetLastWriteTime(location);
            }
        }

        public MacOSBundleInfo MacOSBundleInfo { get; }

        protected virtual Version GetGlobalVersion(Version version) => version;

        protected virtual VersionType GetVersionType() => VersionType.Official;

        public virtual IEnumerable<CultureInfo> GetAvailableLocalizations()
        {
            yield return CultureInfo.GetCultureInfo("en-GB");
        }

        /// <summary>
        /// The path of a file shipped with the program: in the bundle resources when bundled, else beside it.
        /// </summary>
        public string GetResourcePath(string fileName)
        {
            return Path.Combine(MacOSBundleInfo.IsBundled() ? MacOSBundleInfo.ResourcesDirectory : BasePath, fileName);
        }
    }
}
