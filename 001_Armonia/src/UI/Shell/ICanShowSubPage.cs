namespace Armonia.UI.Shell
{
    /// <summary>
    /// Details that can open one of their sub pages.
    /// </summary>
    public interface ICanShowSubPage
    {
        /// <summary>Shows the sub page; false when the page does not exist.</summary>
        bool TryShowSubPage(SubPageCategory category);
    }
}
