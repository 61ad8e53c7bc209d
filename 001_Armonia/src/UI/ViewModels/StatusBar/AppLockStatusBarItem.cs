namespace Armonia.UI.ViewModels.StatusBar
{
    using System;

    /// <summary>
    /// Status bar item of the application lock.
    /// </summary>
    public class AppLockStatusBarItem : StatusBarItem
    {
        public AppLockStatusBarItem(Guid id)
            : base(id)
        {
        }
    }
}
