/*
 * Exported via MEF as the update download manager. For public-beta builds it puts the identity
 * token as a bearer value in the Authorization and X-Authorization headers of each download
 * request, then defers to base handling.
 */
using Caliburn.Micro;
using GarsalinSDK.AutoUpdate;
using GarsalinSDK.AutoUpdate.Interfaces;
using GarsalinSDK.Interfaces;
using System;
using System.ComponentModel.Composition;
using System.Net.Http;
using GarsalinSDK.Network.Extensions;
using GarsalinSDK.Versioning;
using GarsalinSDK.WebSDK.OAuth;
using RequestHeader = System.Net.HttpRequestHeader;

namespace Armonia.Framework;

[Export(typeof(IAutoUpdaterDownloadManager))]
public class ArmoniaUpdateDownloadManger : AutoUpdaterDownloadManager
{
    protected override void OnDownloadRequestCreated(HttpRequestMessage request)
    {
        // Other version types pass through unchanged.
        if (VersionHandler.Type == VersionType.PublicBeta)
        {
            request.Headers.Add(RequestHeader.Authorization.ToString(), $"Bearer {GarsalinIdentityTokenManager.Istance.Token}");
            request.Headers.Add("X-Authorization", $"Bearer {GarsalinIdentityTokenManager.Istance.Token}");
        }

        base.OnDownloadRequestCreated(request);
    }
}
