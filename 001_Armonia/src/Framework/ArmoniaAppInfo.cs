/*
 * Supplies application metadata to the base class: the reported major version is shifted up by
 * two, a marker file in the base path selects release-candidate over official, and localizations
 * come from the common text-key assembly.
 */
using Armonia.Common.Localization;
using GarsalinSDK.Extensions;
using GarsalinSDK.Utilities;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using GarsalinSDK.Versioning;
using Version = System.Version;

namespace Armonia.Framework;

internal class ArmoniaAppInfo : BaseApplicationInfo
{
    protected override Version GetGlobalVersion(Version version)
    {
        return new Version(version.Major + 2, version.Minor, version.Build, version.Revision);
    }

    protected override VersionType GetVersionType()
    {
        var path = Path.Combine(BasePath, "_armonia_rc.bin");
        // Only the file's existence matters; its contents are never read.
        return File.Exists(path) ? VersionType.ReleaseCandidate : VersionType.Official;
    }

    public override IEnumerable<CultureInfo> GetAvailableLocalizations()
    {
        return typeof(TextKeysArmoniaCommon).Assembly.GetAvailableLocalizationCultures(SearchOption.AllDirectories);
    }

    public ArmoniaAppInfo() : base("UnknownApp", "AudioVendor")
    {
    }
}
