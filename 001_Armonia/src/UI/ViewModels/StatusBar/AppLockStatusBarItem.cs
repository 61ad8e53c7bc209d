namespace Armonia.UI.ViewModels.StatusBar
{
    using System;
    using Armonia.UI.Shell;
    using Caliburn.Micro;

    /// <summary>
    /// Status bar item of the application lock: locks and unlocks the user interaction of the
    /// shell.
    /// </summary>
    public class AppLockStatusBarItem : StatusBarItem
    {
        public AppLockStatusBarItem(Guid id)
            : base(id)
        {
        }

        /// <summary>Whether the user interaction of the shell is locked.</summary>
        public bool IsLocked
        {
            get => IoC.Get<IShell>().LockUserInteraction;
            set { IoC.Get<IShell>().LockUserInteraction = value; NotifyOfPropertyChange(() => IsLocked); }
        }
    }
}
