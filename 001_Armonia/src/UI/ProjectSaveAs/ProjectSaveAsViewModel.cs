namespace Armonia.UI.ProjectSaveAs
{
    using System;
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;
    using Armonia.UI.SavingProjBox;
    using Armonia.UI.ViewModels;
    using Caliburn.Micro;
    using GarsalinSDK.Audio.Projects.Interfaces;

    /// <summary>
    /// Box that names and saves the current project, locally (the location is chosen in a path
    /// dialog) or to the cloud.
    /// </summary>
    public class ProjectSaveAsViewModel : ArmoniaScreen
    {
        #region Fields

        private bool m_saveAsync;
        private bool m_isMoveToCloud;
        private bool m_saving;
        private string m_projectName;

        #endregion

        public ProjectSaveAsViewModel()
        {
            DisplayName = "Save project";
        }

        public SavingProjectBoxReturn Result { get; private set; } = new SavingProjectBoxReturn();

        /// <summary>The name the project is saved under, started from the current one.</summary>
        public string ProjectName
        {
            get => m_projectName;
            set { m_projectName = value; NotifyOfPropertyChange(() => ProjectName); }
        }

        /// <summary>False when the box was opened to move the project to the cloud: only the cloud save is offered.</summary>
        public bool CanSaveLocally => !m_isMoveToCloud;

        /// <summary>Prepares the box before it is shown.</summary>
        public void SetStart(bool isMoveToCloud, bool saveAsync)
        {
            m_isMoveToCloud = isMoveToCloud;
            m_saveAsync = saveAsync;
            ProjectName = IoC.Get<IProvideProjectInfos>().ProjectName;
            Result = new SavingProjectBoxReturn();
        }

        /// <summary>Saves to a local file.</summary>
        public Task SaveLocally()
        {
            return save(SaveAudioSystemOptions.Location.Local);
        }

        /// <summary>Saves to the cloud.</summary>
        public Task SaveToCloud()
        {
            return save(SaveAudioSystemOptions.Location.Cloud);
        }

        public void Cancel()
        {
            TryClose(false);
        }

        /// <summary>The box stays open while its save runs, so the caller reads the save's answer.</summary>
        public override void CanClose(Action<bool> callback)
        {
            callback(!m_saving);
        }

        private async Task save(SaveAudioSystemOptions.Location location)
        {
            // A click while a save runs starts nothing.
            if (m_saving)
            {
                return;
            }

            var service = IoC.Get<IAudioSystemManagementService>();
            var options = new SaveAudioSystemOptions { ForceLocation = location, NewProjectName = ProjectName };

            Result.Canceled = false;
            if (m_saveAsync)
            {
                service.SaveAudioSystemStatusAsync(null, options);
            }
            else
            {
                // The caller reads the answer once the box closes. The save runs off the UI thread,
                // which stays free for the path dialog it opens and for the export's awaits.
                m_saving = true;
                try
                {
                    Result.SaveSucceeded = await Task.Run(() => service.SaveAudioSystemStatus(null, options));
                }
                finally
                {
                    m_saving = false;
                }
            }

            TryClose(true);
        }

        [Export(typeof(CreateSavingProjectBox))]
        private static ProjectSaveAsViewModel create()
        {
            return new ProjectSaveAsViewModel();
        }
    }
}
