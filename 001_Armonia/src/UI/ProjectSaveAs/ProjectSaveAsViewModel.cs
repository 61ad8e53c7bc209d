namespace Armonia.UI.ProjectSaveAs
{
    using System.ComponentModel.Composition;
    using Armonia.UI.SavingProjBox;
    using Armonia.UI.ViewModels;
    using Caliburn.Micro;
    using GarsalinSDK.Audio.Projects.Interfaces;

    /// <summary>
    /// Box that saves the current project, locally (the location is chosen in a path dialog) or
    /// to the cloud.
    /// </summary>
    public class ProjectSaveAsViewModel : ArmoniaScreen
    {
        #region Fields

        private bool m_saveAsync;

        #endregion

        public ProjectSaveAsViewModel()
        {
            DisplayName = "Save project";
        }

        public SavingProjectBoxReturn Result { get; private set; } = new SavingProjectBoxReturn();

        /// <summary>Prepares the box before it is shown.</summary>
        public void SetStart(bool isMoveToCloud, bool saveAsync)
        {
            m_saveAsync = saveAsync;
            Result = new SavingProjectBoxReturn();
        }

        /// <summary>Saves to a local file.</summary>
        public void SaveLocally()
        {
            save(SaveAudioSystemOptions.Location.Local);
        }

        /// <summary>Saves to the cloud.</summary>
        public void SaveToCloud()
        {
            save(SaveAudioSystemOptions.Location.Cloud);
        }

        public void Cancel()
        {
            TryClose(false);
        }

        private void save(SaveAudioSystemOptions.Location location)
        {
            var service = IoC.Get<IAudioSystemManagementService>();
            var options = new SaveAudioSystemOptions { ForceLocation = location };

            Result.Canceled = false;
            if (m_saveAsync)
                service.SaveAudioSystemStatusAsync(null, options);
            else
                Result.SaveSucceeded = service.SaveAudioSystemStatus(null, options);

            TryClose(true);
        }

        [Export(typeof(CreateSavingProjectBox))]
        private static ProjectSaveAsViewModel create()
        {
            return new ProjectSaveAsViewModel();
        }
    }
}
