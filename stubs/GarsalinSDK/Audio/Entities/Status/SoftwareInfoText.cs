// Stand-in for the vendor SDK's text form of the writing-software record kept in project and preset files.
using System;
using GarsalinSDK.PrivateSecurity.Serialization;
using GarsalinSDK.Versioning;

namespace GarsalinSDK.Audio.Entities.Status
{
    /// <summary>Writes and reads a software record as three lines: name, version, version type.</summary>
    internal static class SoftwareInfoText
    {
        public static string Write(SoftwareInfoStatus info)
        {
            return $"{info.Name}\n{info.Version}\n{info.VersionType}";
        }

        public static SoftwareInfoStatus Read(string text)
        {
            var lines = text.Split('\n');
            return new SoftwareInfoStatus(lines[0], Version.Parse(lines[1]), Enum.Parse<VersionType>(lines[2]));
        }
    }
}
