/*
 * Exported via MEF as the auto-updater, it takes the feed and download managers by constructor
 * import and appends a merge-tasks switch to the setup arguments.
 */
using GarsalinSDK.AutoUpdate;
using GarsalinSDK.AutoUpdate.Interfaces;
using System.ComponentModel.Composition;

namespace Armonia.Framework;

[Export(typeof(IAutoUpdater))]
public class ArmoniaAutoUpdater : AutoUpdater
{
    [ImportingConstructor]
    public ArmoniaAutoUpdater(IAutoUpdaterFeedManager feedManager, IAutoUpdaterDownloadManager downloadManager) : base(
        feedManager, downloadManager)
    {
    }

    protected override string GetAutoUpdateSetupArguments()
    {
        // The leading space separates the switch from the base arguments.
        return base.GetAutoUpdateSetupArguments() + " /MERGETASKS=\"!resetlayout\"";
    }
}
