namespace Armonia.UI.TemplateBox
{
    /// <summary>
    /// The template and recent projects box; the one instance is shared, so whoever opens a
    /// project can close it.
    /// </summary>
    public interface ITemplateRecentBox
    {
    }
}
