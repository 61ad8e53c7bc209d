/*
 * Status bar item for the SpeakerMate refresh status, docked right with priority 11, and exported
 * by concrete type for the status bar.
 */
namespace Armonia.Shell.StatusBar.SpeakerMateStatus;

using System;
using System.ComponentModel.Composition;
using Armonia.UI.ViewModels.StatusBar;
using Common;

[Export(typeof(ViewModel))]
public class ViewModel : SpeakerMateRefreshStatusBarItem
{
    public ViewModel()
        : base(new Guid("{FFDD038C-605D-4CB5-BDDD-3123E93B13E0}"))
    {
        this.Priority = 11;
        this.DockSide = GarsalinSDK.MVVM.Enums.DockSide.Right;
    }
}
