using Caliburn.Micro;
using PowersoftSDK.AutoUpdate;
using PowersoftSDK.AutoUpdate.Interfaces;
using PowersoftSDK.Interfaces;
using System;
using System.ComponentModel.Composition;
using System.Net.Http;
using PowersoftSDK.Network.Extensions;
using PowersoftSDK.Versioning;
using PowersoftSDK.WebSDK.OAuth;
using RequestHeader = System.Net.HttpRequestHeader;

namespace Armonia.Framework;

[Export(typeof(IAutoUpdaterDownloadManager))]
public class ArmoniaUpdateDownloadManger : AutoUpdaterDownloadManager
{
    protected override void OnDownloadRequestCreated(HttpRequestMessage request)
    {
        if (VersionHandler.Type == VersionType.PublicBeta)
        {
            // Public-beta requests carry the identity token twice, as Authorization and as
            // X-Authorization. This must happen before the base call, so the headers are present
            // when the base class handles the request.
            request.Headers.Add(RequestHeader.Authorization.ToString(), $"Bearer {PowersoftIdentityTokenManager.Istance.Token}");
            request.Headers.Add("X-Authorization", $"Bearer {PowersoftIdentityTokenManager.Istance.Token}");
        }

        base.OnDownloadRequestCreated(request);
    }
}
