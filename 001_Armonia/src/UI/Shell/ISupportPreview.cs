namespace Armonia.UI.Shell
{
    /// <summary>
    /// A pane whose screenshot can serve as the preview of a saved project.
    /// </summary>
    public interface ISupportPreview
    {
        /// <summary>Whether the pane currently shows something worth a screenshot.</summary>
        bool CanTakeAValidScreenshot();
    }
}
