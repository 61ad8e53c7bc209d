namespace Armonia.UI.ViewModels.StatusBar
{
    using System;

    /// <summary>
    /// Status bar item that opens the options.
    /// </summary>
    public class OptionsStatusBarItem : StatusBarItem
    {
        public OptionsStatusBarItem(Guid id)
            : base(id)
        {
        }
    }
}
