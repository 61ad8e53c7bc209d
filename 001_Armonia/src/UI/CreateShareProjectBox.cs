namespace Armonia.UI
{
    using Armonia.UI.ShareProject;

    /// <summary>
    /// Creates the box that shares the current cloud project.
    /// </summary>
    public delegate ShareProjectViewModel CreateShareProjectBox();
}
