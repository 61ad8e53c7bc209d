namespace Armonia.UI.Workspace
{
    using Armonia.UI.Shell;
    using Caliburn.Micro;
    using GarsalinSDK.Entities;

    /// <summary>
    /// The main pane of the shell, where the entities of the audio system are laid out.
    /// </summary>
    public interface IWorkspace : IShellPane, IViewAware
    {
        /// <summary>Brings the workspace to front in the shell.</summary>
        void Show();

        /// <summary>Shows the details of an entity inside the workspace.</summary>
        void ShowDetails(IEntity entity);

        /// <summary>Hides the details of an entity.</summary>
        void HideDetails(IEntity entity);

        /// <summary>Selects an entity in the workspace.</summary>
        void SelectEntityInWorkspace(IEntity entity);
    }
}
