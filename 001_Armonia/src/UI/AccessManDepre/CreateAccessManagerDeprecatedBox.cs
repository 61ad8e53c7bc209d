namespace Armonia.UI.AccessManDepre
{
    /// <summary>
    /// Creates the access-manager deprecation warning.
    /// </summary>
    public delegate AccessManagerDeprecatedViewModel CreateAccessManagerDeprecatedBox();
}
