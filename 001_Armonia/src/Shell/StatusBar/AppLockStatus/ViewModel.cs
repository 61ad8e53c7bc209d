/*
 * Status bar item for the app lock state, with a fixed identifier and priority 20, docked right.
 * The status bar fetches it by this concrete type.
 */
namespace Armonia.Shell.StatusBar.AppLockStatus;

using System;
using System.ComponentModel.Composition;
using Armonia.Common;
using Armonia.UI.ViewModels.StatusBar;

[Export(typeof(ViewModel))]
public class ViewModel : AppLockStatusBarItem
{
    public ViewModel()
        : base(new Guid("65E797CC-FBA6-46BC-B7DA-1415BC20F6F9"))
    {
        this.Priority = 20;
        this.DockSide = GarsalinSDK.MVVM.Enums.DockSide.Right;
    }
}
