namespace Armonia.UI.TemplateBox
{
    /// <summary>
    /// Outcome of the template and recent projects box.
    /// </summary>
    public enum TemplateRecentBoxReturn
    {
        /// <summary>The box was closed; the empty project stays.</summary>
        Closed,

        /// <summary>A recent project or a template was opened.</summary>
        Opened,
    }
}
