// Stand-in for the vendor SDK's version handler.
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace GarsalinSDK.Versioning
{
    public static class VersionHandler
    {
        /// <summary>
        /// The release channel this process runs on.
        /// </summary>
        public static VersionType Type { get; set; }

        /// <summary>
        /// The version of the running program's assembly.
        /// </summary>
        public static Version Version { get; set; } = Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(1, 0);

        /// <summary>
        /// The version the product shows to users.
        /// </summary>
        public static Version GlobalVersion { get; set; } = Version;

        /// <summary>
        /// True when the program's assembly was built without optimisations.
        /// </summary>
        public static bool IsDebug { get; } =
            Assembly.GetEntryAssembly()?.GetCustomAttribute<DebuggableAttribute>()?.IsJITOptimizerDisabled ?? false;

        public static bool IsAny(params VersionType[] types) => types.Contains(Type);

        /// <summary>
        /// The tag written after a version number for <paramref name="type"/>; official builds have none.
        /// </summary>
        public static string ToSuffix(VersionType type) => type switch
        {
            VersionType.Official => string.Empty,
            VersionType.ReleaseCandidate => "RC",
            VersionType.PublicBeta => "Beta",
            _ => type.ToString(),
        };

        public static string GetDetailedVersionString() => $"{GlobalVersion} {ToSuffix(Type)}".TrimEnd();
    }
}
