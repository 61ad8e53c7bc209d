/*
 * Docked-left status bar item for the current window's tools. Its priority of 45 is above the
 * priority of 1 on the message item, the only other left-docked item, and it is exported by
 * concrete type.
 */
namespace Armonia.Shell.StatusBar.CurrentWindowToolsStatus;

using System;
using System.ComponentModel.Composition;
using Armonia.Common;
using Armonia.UI.ViewModels.StatusBar;
using DockSide = GarsalinSDK.MVVM.Enums.DockSide;

[Export(typeof(ViewModel))]
public class ViewModel : CurrentWindowToolsStatusBarItem
{
    public ViewModel()
        : base(new Guid("6144A410-9B34-41C7-A921-A0F9DFDFD5E0"))
    {
        this.Priority = 45;
        this.DockSide = DockSide.Left;
    }
}
