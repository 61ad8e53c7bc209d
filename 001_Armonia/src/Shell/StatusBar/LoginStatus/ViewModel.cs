/*
 * Right-docked status bar item for the login state, with priority 15. Its Shell property asks IoC
 * for the shell on every read instead of caching it.
 */
namespace Armonia.Shell.StatusBar.LoginStatus;

using System;
using System.ComponentModel.Composition;
using Armonia.Common;
using Armonia.UI.Shell;
using Armonia.UI.ViewModels.StatusBar;
using Caliburn.Micro;

[Export(typeof(ViewModel))]
public class ViewModel : LoginStatusBarItem
{
    public IShell Shell => IoC.Get<IShell>();

    public ViewModel()
        : base(new Guid("0A97E6CA-5351-405C-B6AF-CCDB05064CC7"))
    {
        this.Priority = 15;
        this.DockSide = GarsalinSDK.MVVM.Enums.DockSide.Right;
    }
}
