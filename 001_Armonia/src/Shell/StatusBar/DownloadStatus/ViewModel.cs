/*
 * Status bar item for download status, docked right with priority 40, the same value the save
 * status item uses.
 */
namespace Armonia.Shell.StatusBar.DownloadStatus;

using System;
using System.ComponentModel.Composition;
using Armonia.Common;
using Armonia.UI.ViewModels.StatusBar;

[Export(typeof(ViewModel))]
public class ViewModel : DownloadStatusBarItem
{
    public ViewModel()
        : base(new Guid("CECA06AF-87AB-40DD-94E2-FC467C778FCC"))
    {
        this.Priority = 40;
        this.DockSide = GarsalinSDK.MVVM.Enums.DockSide.Right;
    }
}
