namespace Armonia.UI.TemplateBox
{
    /// <summary>
    /// Shows the template and recent projects box on the given tab.
    /// </summary>
    public delegate TemplateRecentBoxReturn ShowTemplateRecentBox(TemplateRecentBoxTab tab = TemplateRecentBoxTab.Recents);
}
