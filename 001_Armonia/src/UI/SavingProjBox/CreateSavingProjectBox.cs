namespace Armonia.UI.SavingProjBox
{
    using Armonia.UI.ProjectSaveAs;

    /// <summary>
    /// Creates the box that saves the current project.
    /// </summary>
    public delegate ProjectSaveAsViewModel CreateSavingProjectBox();
}
