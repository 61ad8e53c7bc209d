/*
 * Status bar item for the online state, docked right with priority 10, and exported under its own
 * concrete type for the status bar.
 */
namespace Armonia.Shell.StatusBar.OnlineStatus;

using System;
using System.ComponentModel.Composition;
using Armonia.Common;
using Armonia.UI.ViewModels.StatusBar;

[Export(typeof(ViewModel))]
public class ViewModel : OnlineStatusBarItem
{
    public ViewModel()
        : base(new Guid("f9e75ba7-708e-469f-8bc6-d4279504a2d6"))
    {
        this.Priority = 10;
        this.DockSide = GarsalinSDK.MVVM.Enums.DockSide.Right;
    }
}
