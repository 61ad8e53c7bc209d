namespace Armonia.UI.VersionsBox
{
    using System.ComponentModel.Composition;
    using Armonia.UI.ViewModels;
    using Caliburn.Micro;
    using GarsalinSDK.Audio.Projects.Interfaces;

    /// <summary>
    /// Box of the versions of the current cloud project; in new-version mode it saves the
    /// project as a new version.
    /// </summary>
    public class ProjectVersionsBoxViewModel : ArmoniaScreen
    {
        private bool m_isNewVersion;

        public ProjectVersionsBoxViewModel()
        {
            DisplayName = "Project versions";
        }

        /// <summary>True when the box saves a new version.</summary>
        public bool IsNewVersion
        {
            get => m_isNewVersion;
            private set { m_isNewVersion = value; NotifyOfPropertyChange(() => IsNewVersion); }
        }

        public ProjectVersionsBoxReturn Result { get; private set; }

        /// <summary>Prepares the box before it is shown.</summary>
        public void SetStart(bool newVersion)
        {
            IsNewVersion = newVersion;
            Result = ProjectVersionsBoxReturn.Cancelled;
        }

        /// <summary>Saves the project over the current one, which adds a version.</summary>
        public void Save()
        {
            if (IoC.Get<IAudioSystemManagementService>().SaveAudioSystemStatusOverCurrent())
                Result = ProjectVersionsBoxReturn.Saved;
            TryClose(true);
        }

        public void Close()
        {
            TryClose(false);
        }

        [Export(typeof(CreateProjectVersionsBox))]
        private static ProjectVersionsBoxViewModel create()
        {
            return new ProjectVersionsBoxViewModel();
        }
    }
}
