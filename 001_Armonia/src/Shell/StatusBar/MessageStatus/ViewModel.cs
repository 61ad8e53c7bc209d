/*
 * Status bar item for messages, docked left with priority 1, and exported under its own concrete
 * type so the status bar can fetch it.
 */
namespace Armonia.Shell.StatusBar.MessageStatus;

using System;
using System.ComponentModel.Composition;
using Armonia.UI.ViewModels.StatusBar;
using Common;
using GarsalinSDK.MVVM.Enums;

[Export(typeof(ViewModel))]
public class ViewModel : MessageStatusBarItem
{
    public ViewModel()
        : base(new Guid("63D76B85-768D-43DF-8E5F-B9E2EE591BCB"))
    {
        this.Priority = 1;
        this.DockSide = DockSide.Left;
    }
}
