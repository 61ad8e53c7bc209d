namespace Armonia.UI.VersionsBox
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Linq;
    using Armonia.Model;
    using Armonia.UI.ViewModels;
    using Caliburn.Micro;
    using GarsalinSDK.Audio.Projects.Cloud;
    using GarsalinSDK.Audio.Projects.Cloud.Models;
    using GarsalinSDK.Audio.Projects.Interfaces;

    /// <summary>
    /// Box of the versions of the current project, newest first, opening the one picked: in
    /// browse mode the project's auto-saves, otherwise the versions of the cloud project, which
    /// the box can also save as a new version.
    /// </summary>
    public class ProjectVersionsBoxViewModel : ArmoniaScreen
    {
        #region Fields

        private Guid m_projectId;
        private string m_autoSavesFolder;
        private IReadOnlyList<VersionItem> m_versions = Array.Empty<VersionItem>();

        #endregion

        public ProjectVersionsBoxViewModel()
        {
            DisplayName = "Project versions";
        }

        #region Properties

        /// <summary>True when the box browses the auto-saves of the project.</summary>
        public bool IsBrowse { get; private set; }

        /// <summary>A new version is saved only for the cloud project.</summary>
        public bool CanSave => !IsBrowse;

        /// <summary>The versions listed, newest first; an auto-save is named by its file.</summary>
        public IReadOnlyList<VersionItem> Versions
        {
            get => m_versions;
            private set { m_versions = value; NotifyOfPropertyChange(() => Versions); }
        }

        public VersionItem SelectedVersion { get; set; }

        public ProjectVersionsBoxReturn Result { get; private set; }

        #endregion

        /// <summary>
        /// Prepares the box before it is shown: <paramref name="browse"/> lists the auto-saves of
        /// the project (written to AutoSaves/&lt;ProjectId:N&gt;), otherwise the versions of the
        /// cloud project.
        /// </summary>
        public void SetStart(bool browse)
        {
            IsBrowse = browse;
            Result = ProjectVersionsBoxReturn.Cancelled;
            m_projectId = IoC.Get<IProvideProjectInfos>().ProjectId;

            IEnumerable<VersionItem> versions;
            if (browse)
            {
                m_autoSavesFolder = Path.Combine(IoC.Get<IAutoSaveHost>().AutoSavesDirectory, m_projectId.ToString("N"));
                versions = !Directory.Exists(m_autoSavesFolder) ? Enumerable.Empty<VersionItem>()
                    : Directory.GetFiles(m_autoSavesFolder, "*.paw4").Select(x => new VersionItem { Name = Path.GetFileName(x), LastModifiedDateTime = File.GetLastWriteTime(x) });
            }
            else
                versions = (CloudProjectsManager.Istance.RootFolder.Find(m_projectId) as ProjectItem)?.Versions ?? Enumerable.Empty<VersionItem>();

            Versions = versions.OrderByDescending(x => x.LastModifiedDateTime).ToList();
        }

        /// <summary>Opens the version picked and closes the box.</summary>
        public void Open()
        {
            if (SelectedVersion == null)
                return;
            var service = IoC.Get<IAudioSystemManagementService>();
            if (IsBrowse)
                service.LoadAudioSystemStatus(Path.Combine(m_autoSavesFolder, SelectedVersion.Name));
            else
                service.LoadAudioSystemFromCloud(m_projectId, SelectedVersion.ID);
            TryClose(true);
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
