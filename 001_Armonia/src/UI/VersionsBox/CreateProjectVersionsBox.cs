namespace Armonia.UI.VersionsBox
{
    /// <summary>
    /// Creates the project versions box.
    /// </summary>
    public delegate ProjectVersionsBoxViewModel CreateProjectVersionsBox();
}
