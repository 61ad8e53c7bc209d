namespace Armonia.UI.AccessManDepre
{
    /// <summary>
    /// Answer of the access-manager deprecation warning.
    /// </summary>
    public enum AccessManagerDeprecatedReturn
    {
        /// <summary>The warning was closed.</summary>
        Closed,

        /// <summary>The user read the warning and goes on.</summary>
        Acknowledged,
    }
}
