namespace Armonia.UI.ViewModels.Shell
{
    using GarsalinSDK.Entities;

    /// <summary>
    /// A pane that shows the details view model of an entity.
    /// </summary>
    public class EntityViewModelShellPane : ContentShellPane
    {
        public EntityViewModelShellPane(BaseLocalizableScreenViewModel<IEntity> viewModel)
            : base(viewModel)
        {
            Entity = viewModel.Model;
            DisplayName = Entity.Name;
        }

        /// <summary>The entity whose details are shown.</summary>
        public IEntity Entity { get; }
    }
}
