namespace Armonia.UI.AutoUpdateBox
{
    /// <summary>
    /// Answer of the new-version box.
    /// </summary>
    public enum AutoUpdateMessageBoxResult
    {
        /// <summary>Not now; the version is offered again at the next check.</summary>
        No,

        /// <summary>Download the version.</summary>
        Yes,

        /// <summary>Never offer this version again.</summary>
        Skip,
    }
}
