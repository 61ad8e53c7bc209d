namespace Armonia.UI.ViewModels.Workspace
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using Armonia.UI.Shell;
    using Armonia.UI.ViewModels.Shell;
    using Armonia.UI.Workspace;
    using Caliburn.Micro;
    using GarsalinSDK.Audio.Entities;
    using GarsalinSDK.Entities;

    #endregion Using Directives

    /// <summary>
    /// The workspace: the main pane of the shell, listing the entities of the audio system, with
    /// the selected entity and the one whose details are shown.
    /// </summary>
    [Export(typeof(IWorkspace))]
    public class Workspace : ShellPane, IWorkspace
    {
        #region Fields

        private readonly BindableCollection<IEntity> m_entities;
        private IEntity m_selectedEntity;
        private IEntity m_detailsEntity;

        #endregion

        public Workspace()
            : base(new Guid("{5C0B4D1E-7A43-4F0E-9C5B-2E8D1A6F3B90}"))
        {
            DisplayName = "Workspace";

            // The list follows the entities added to or removed from the audio system.
            AudioSystem audioSystem = IoC.Get<IAudioPluginHost>().AudioSystem;
            m_entities = new BindableCollection<IEntity>(audioSystem.Entities);
            audioSystem.EntityAdded += (sender, args) => m_entities.Add(args.Entity);
            audioSystem.EntityRemoved += (sender, args) => m_entities.Remove(args.Entity);
        }

        #region Properties

        /// <summary>The entities of the audio system.</summary>
        public IEnumerable<IEntity> Entities => m_entities;

        public IEntity SelectedEntity
        {
            get => m_selectedEntity;
            set { m_selectedEntity = value; NotifyOfPropertyChange(() => SelectedEntity); }
        }

        /// <summary>The entity whose details are shown; null shows none.</summary>
        public IEntity DetailsEntity
        {
            get => m_detailsEntity;
            private set { m_detailsEntity = value; NotifyOfPropertyChange(() => DetailsEntity); }
        }

        #endregion

        #region IWorkspace

        public void Show()
        {
            _ = ((IConductor)IoC.Get<IShell>()).ActivateItemAsync(this);
        }

        public void ShowDetails(IEntity entity)
        {
            DetailsEntity = entity;
        }

        public void HideDetails(IEntity entity)
        {
            if (ReferenceEquals(DetailsEntity, entity))
                DetailsEntity = null;
        }

        public void SelectEntityInWorkspace(IEntity entity)
        {
            SelectedEntity = entity;
        }

        #endregion
    }
}
