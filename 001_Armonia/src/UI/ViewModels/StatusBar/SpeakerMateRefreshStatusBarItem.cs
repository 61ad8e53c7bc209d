namespace Armonia.UI.ViewModels.StatusBar
{
    using System;

    /// <summary>
    /// Status bar item of the SpeakerMate refresh.
    /// </summary>
    public class SpeakerMateRefreshStatusBarItem : StatusBarItem
    {
        public SpeakerMateRefreshStatusBarItem(Guid id)
            : base(id)
        {
        }
    }
}
