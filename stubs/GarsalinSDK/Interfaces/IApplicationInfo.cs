// Stand-in for the vendor SDK's application information contract.
using System;
using System.Collections.Generic;
using System.Globalization;
using GarsalinSDK.Utilities;
using GarsalinSDK.Versioning;

namespace GarsalinSDK.Interfaces
{
    public interface IApplicationInfo
    {
        string Name { get; }

        string Company { get; }

        string BasePath { get; }

        string AppDataDirectory { get; }

        string CompanyAppDataDirectory { get; }

        string CommonDocsDirectory { get; }

        Version Version { get; }

        /// <summary>
        /// The release channel tag shown after the version, empty for official builds.
        /// </summary>
        string VersionSuffix { get; }

        DateTime CopyrightStartDate { get; }

        DateTime CopyrightEndDate { get; }

        VersionType BuildType { get; }

        MacOSBundleInfo MacOSBundleInfo { get; }

        IEnumerable<CultureInfo> GetAvailableLocalizations();

        string GetResourcePath(string fileName);
    }
}
