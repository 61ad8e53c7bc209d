namespace Armonia.UI.ViewModels.Shell
{
    using GarsalinSDK.Entities;

    /// <summary>
    /// A pane that shows the details view model of an entity; it carries the entity's id, so the
    /// shell reuses it when the details of the same entity are asked again.
    /// </summary>
    public class EntityViewModelShellPane : ContentShellPane
    {
        public EntityViewModelShellPane(BaseLocalizableScreenViewModel<IEntity> viewModel)
            : base(viewModel, viewModel.Model.Id)
        {
            DisplayName = viewModel.Model.Name;
        }
    }
}
