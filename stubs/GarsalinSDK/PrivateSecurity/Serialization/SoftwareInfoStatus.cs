// Stand-in for the vendor SDK's software record stored in files: writer name, version and version type.
using System;
using GarsalinSDK.Versioning;

namespace GarsalinSDK.PrivateSecurity.Serialization
{
    /// <summary>Which software wrote a file.</summary>
    public class SoftwareInfoStatus
    {
        public SoftwareInfoStatus(string name, Version version, VersionType versionType)
        {
            Name = name;
            Version = version;
            VersionType = versionType;
        }

        public string Name { get; }
        public Version Version { get; }
        public VersionType VersionType { get; }
    }
}
