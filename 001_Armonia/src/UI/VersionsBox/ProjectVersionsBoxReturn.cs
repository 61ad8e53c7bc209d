namespace Armonia.UI.VersionsBox
{
    /// <summary>
    /// Outcome of the project versions box.
    /// </summary>
    public enum ProjectVersionsBoxReturn
    {
        /// <summary>The box was closed.</summary>
        Cancelled,

        /// <summary>A new version of the project was saved.</summary>
        Saved,
    }
}
