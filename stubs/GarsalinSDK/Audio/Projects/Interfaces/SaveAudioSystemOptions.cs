// Stand-in for the vendor SDK's options of a project save.
using System;

namespace GarsalinSDK.Audio.Projects.Interfaces
{
    /// <summary>
    /// Where and how a project is saved, with callbacks for its stages.
    /// </summary>
    public class SaveAudioSystemOptions
    {
        /// <summary>Forced destination of a save.</summary>
        public enum Location
        {
            Local,
            Cloud
        }

        public SaveAudioSystemOptions()
        { }

        public SaveAudioSystemOptions(SaveAudioSystemOptions options)
        {
            ChangeProjectId = options.ChangeProjectId;
            ChangeVersionId = options.ChangeVersionId;
            ForceLocation = options.ForceLocation;
            NewParentFolder = options.NewParentFolder;
            NewProjectName = options.NewProjectName;
            NewVersionName = options.NewVersionName;
            SuppressMessages = options.SuppressMessages;
            OnSaveCanceled = options.OnSaveCanceled;
            OnSaveStarted = options.OnSaveStarted;
            OnSaveCompleted = options.OnSaveCompleted;
        }

        public bool ChangeProjectId { get; init; }
        public bool ChangeVersionId { get; init; }
        public Location? ForceLocation { get; init; }
        public Guid? NewParentFolder { get; init; }
        public string NewProjectName { get; init; }
        public string NewVersionName { get; init; }
        public bool SuppressMessages { get; init; }
        public Action OnSaveCanceled { get; init; }
        public Action OnSaveStarted { get; init; }
        public Action<bool> OnSaveCompleted { get; init; }
    }
}
