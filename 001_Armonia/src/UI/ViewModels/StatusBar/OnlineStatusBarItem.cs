namespace Armonia.UI.ViewModels.StatusBar
{
    using System;

    /// <summary>
    /// Status bar item of the online state.
    /// </summary>
    public class OnlineStatusBarItem : StatusBarItem
    {
        public OnlineStatusBarItem(Guid id)
            : base(id)
        {
        }
    }
}
