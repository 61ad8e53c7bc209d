/*
 * Supplies the auto-updater with feed URL templates for the official, alpha, beta, public-beta and
 * release-candidate channels, and with the path of the file that records a skipped version. Each
 * getter returns the platform-only template on Windows and an OS-qualified template elsewhere; the
 * placeholders are not filled here. For public-beta builds, outgoing download requests get the
 * identity token as a bearer credential before base handling.
 */
using Armonia.Common.Resources;
using Caliburn.Micro;
using Newtonsoft.Json;
using GarsalinSDK.AutoUpdate;
using GarsalinSDK.AutoUpdate.Interfaces;
using GarsalinSDK.Extensions;
using GarsalinSDK.Interfaces;
using GarsalinSDK.Network;
using GarsalinSDK.Network.Extensions;
using GarsalinSDK.Versioning;
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Net.Http;
using System.Runtime.InteropServices;
using GarsalinSDK.WebSDK.OAuth;
using RequestHeader = System.Net.HttpRequestHeader;

namespace Armonia.Framework;

[Export(typeof(IAutoUpdaterFeedManager))]
public class ArmoniaFeedManager : AutoUpdaterFeedManager
{
    protected override bool SupportsPublicBeta => true;
    /// <summary>
    /// File name only; GetLastSkippedVersionFile places it in the application data directory.
    /// </summary>
    private const string LAST_SKIP_VERSION = "skipVersion.txt";

    private const string UPDATE_FEED_URL = @"https://updates.example/0/armoniaupdate/ArmoniaPlusFeed_{platform}.xml";
    private const string UPDATE_FEED_URL_ALPHA = @"https://download.example/lab/ArmoniaDailyBuild/ArmoniaPlusAlphaFeed_{platform}.xml";
    /// <summary>
    /// Beta and RC templates also carry a {version:n} placeholder, so those feeds vary by version
    /// as well as by platform.
    /// </summary>
    private const string UPDATE_FEED_URL_BETA = @"https://download.example/lab/ArmoniaDailyBuild/ArmoniaPlusBetaFeed_{version:1}_{platform}.xml";
    private const string UPDATE_FEED_URL_PUBLIC_BETA = @"https://download.example/beta/aplus/feed.php?platform={platform}";
    private const string UPDATE_FEED_URL_RC = @"https://download.example/ArmoniaRCBuild/ArmoniaPlusRCFeed_{version:2}_{platform}.xml";

    /// <summary>
    /// These variants add an {os} segment; the getters below use them on every non-Windows
    /// platform.
    /// </summary>
    private const string UPDATE_FEED_URL_OS_DEPENDANT = @"https://updates.example/0/armoniaupdate/ArmoniaPlusFeed_{os}-{platform}.xml";
    private const string UPDATE_FEED_URL_ALPHA_OS_DEPENDANT = @"https://download.example/lab/ArmoniaDailyBuild/ArmoniaPlusAlphaFeed_{os}-{platform}.xml";
    private const string UPDATE_FEED_URL_BETA_OS_DEPENDANT = @"https://download.example/lab/ArmoniaDailyBuild/ArmoniaPlusBetaFeed_{version:1}_{os}-{platform}.xml";
    private const string UPDATE_FEED_URL_PUBLIC_BETA_OS_DEPENDANT = @"https://download.example/beta/aplus/feed.php?os={os}&platform={platform}";
    private const string UPDATE_FEED_URL_RC_OS_DEPENDANT = @"https://download.example/ArmoniaRCBuild/ArmoniaPlusRCFeed_{version:2}_{os}-{platform}.xml";

    protected override string GetAlphaFeedUrlFormat()
    {
        return OperatingSystem.IsWindows() ? UPDATE_FEED_URL_ALPHA : UPDATE_FEED_URL_ALPHA_OS_DEPENDANT;
    }

    protected override string GetBetaFeedUrlFormat()
    {
        return OperatingSystem.IsWindows() ? UPDATE_FEED_URL_BETA : UPDATE_FEED_URL_BETA_OS_DEPENDANT;
    }

    protected override string GetLastSkippedVersionFile()
    {
        // Resolved through IoC on each call, so the application info must be registered before
        // this runs.
        return Path.Combine(IoC.Get<IApplicationInfo>().AppDataDirectory, LAST_SKIP_VERSION);
    }

    protected override string GetOfficialFeedUrlFormat()
    {
        return OperatingSystem.IsWindows() ? UPDATE_FEED_URL : UPDATE_FEED_URL_OS_DEPENDANT;
    }

    protected override string GetPublicBetaFeedUrlFormat()
    {
        return OperatingSystem.IsWindows() ? UPDATE_FEED_URL_PUBLIC_BETA : UPDATE_FEED_URL_PUBLIC_BETA_OS_DEPENDANT;
    }
    
    protected override string GetRcFeedUrlFormat()
    {
        return OperatingSystem.IsWindows() ? UPDATE_FEED_URL_RC : UPDATE_FEED_URL_RC_OS_DEPENDANT;
    }

    protected override void OnDownloadRequestCreated(HttpRequestMessage request)
    {
        // Only public-beta builds send credentials; other version types reach the base handler
        // unchanged.
        if (VersionHandler.Type == VersionType.PublicBeta)
        {
            // The same bearer token goes in both the standard Authorization header and a custom
            // X-Authorization header.
            request.Headers.Add(RequestHeader.Authorization.ToString(), $"Bearer {GarsalinIdentityTokenManager.Istance.Token}");
            request.Headers.Add("X-Authorization", $"Bearer {GarsalinIdentityTokenManager.Istance.Token}");
        }

        // Headers are added before the base call so they are present when base processing runs.
        base.OnDownloadRequestCreated(request);
    }
}
