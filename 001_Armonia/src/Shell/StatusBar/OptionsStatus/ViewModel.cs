/*
 * Right-docked status bar item with priority 5 that opens the options. ShowOptionsMenu jumps to
 * the communication group, the same identifier the options pane uses for its network group.
 */
namespace Armonia.Shell.StatusBar.OptionsStatus;

using System;
using System.ComponentModel.Composition;
using Armonia.Common;
using Armonia.UI.Shell;
using Armonia.UI.ViewModels.StatusBar;
using Caliburn.Micro;

[Export(typeof(ViewModel))]
public class ViewModel : OptionsStatusBarItem
{
    public ViewModel()
        : base(new Guid("5A79B7F8-384C-4240-9867-D93D2151CF73"))
    {
        this.Priority = 5;
        this.DockSide = GarsalinSDK.MVVM.Enums.DockSide.Right;
    }

    public IShell Shell => IoC.Get<IShell>();

    public void ShowOptionsMenu()
    {
        IoC.Get<IShell>().ShowOptionsItemGroup(UIGuids.Options.Groups.Communication);
    }
}
