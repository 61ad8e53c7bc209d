namespace Armonia.UI.TemplateBox
{
    /// <summary>
    /// Tabs of the template and recent projects box.
    /// </summary>
    public enum TemplateRecentBoxTab
    {
        /// <summary>The recent projects.</summary>
        Recents,

        /// <summary>The templates.</summary>
        RecentTemplatesTab,
    }
}
