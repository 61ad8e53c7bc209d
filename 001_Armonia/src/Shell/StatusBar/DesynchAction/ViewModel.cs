/*
 * Status bar item for the desync action, docked right with priority 35, and exported under its own
 * concrete type so the status bar can fetch it.
 */
namespace Armonia.Shell.StatusBar.DesynchAction;

using System;
using System.ComponentModel.Composition;
using Armonia.Common;
using Armonia.UI.ViewModels.StatusBar;

[Export(typeof(ViewModel))]
public class ViewModel : DesyncActionStatusBarItem
{
    public ViewModel()
        : base(new Guid("91CDF22D-2E0E-44C1-997C-65AE768A2E24"))
    {
        this.Priority = 35;
        this.DockSide = GarsalinSDK.MVVM.Enums.DockSide.Right;
    }
}
