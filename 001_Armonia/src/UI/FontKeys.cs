namespace Armonia.UI
{
    /// <summary>
    /// Resource keys of the application fonts.
    /// </summary>
    public static class FontKeys
    {
        /// <summary>
        /// Key of the application-level FontFamily resource that every window, popup and page
        /// references dynamically.
        /// </summary>
        public static readonly object FontFamily = "Armonia.FontFamily";
    }
}
