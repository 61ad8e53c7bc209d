namespace Armonia.UI.ViewModels.Shell
{
    using GarsalinSDK.Entities;

    /// <summary>
    /// A pane for an entity that has no details view model of its own: the view shows the
    /// entity itself.
    /// </summary>
    public class EntityDetailsWrapperShellPane : ShellPane
    {
        public EntityDetailsWrapperShellPane(IEntity entity)
            : base(entity.Id)
        {
            Entity = entity;
            DisplayName = entity.Name;
        }

        /// <summary>The entity whose details are shown.</summary>
        public IEntity Entity { get; }
    }
}
