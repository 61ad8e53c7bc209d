namespace Armonia.UI.Shell
{
    /// <summary>
    /// Sub pages of an entity's details.
    /// </summary>
    public enum SubPageCategory
    {
    }
}
