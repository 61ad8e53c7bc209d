/*
 * Status bar item for save status, docked right with priority 40, the same value the download
 * status item uses.
 */
namespace Armonia.Shell.StatusBar.SaveStatus;

using System;
using System.ComponentModel.Composition;
using Armonia.UI.ViewModels.StatusBar;
using Common;

[Export(typeof(ViewModel))]
public class ViewModel : SaveStatusBarItem
{
    public ViewModel()
        : base(new Guid("D841EEE3-27CD-4536-8D4F-7D5303046179"))
    {
        this.Priority = 40;
        this.DockSide = GarsalinSDK.MVVM.Enums.DockSide.Right;
    }
}
