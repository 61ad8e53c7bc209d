namespace Armonia.UI.TemplateBox
{
    using Armonia.UI.ViewModels.TemplateRecent;

    /// <summary>
    /// Creates the template and recent projects box.
    /// </summary>
    public delegate TemplateRecentViewModel CreateTemplateRecentBox();
}
