// Stand-in for the vendor SDK's project management service contract (open, save, reset, import and export of the audio system).
using System;
using GarsalinSDK.Audio.Entities;
using GarsalinSDK.Entities;
using GarsalinSDK.ComponentModel;

namespace GarsalinSDK.Audio.Projects.Interfaces
{
    /// <summary>
    /// The service that owns the audio system project: open, save, reset, presets and bulk edit.
    /// </summary>
    public interface IAudioSystemManagementService
    {
        AudioSystem AudioSystem { get; }
        string CurrentPath { get; }
        string ProjectName { get; set; }

        event EventHandler AudioSystemLoaded;
        event EventHandler<ValueChangedEventArgs<string>> CurrentPathChanged;

        T DoSystemBusyOperation<T>(bool suppressMessages, Func<T> action);
        bool CheckSystemIsBusy(bool suppressMessages);
        void BulkEditExport();
        void BulkEditImport();
        void EmergencyStatusExport();
        void EmergencyStatusExportRecovery();
        void ImportEntityListStatusTree(params string[] paths);
        void ImportStatusTree(string tag, IComponentContainer target);
        void LoadAudioSystemStatus(string path = null, LoadAudioSystemOptions options = null);
        void LoadAudioSystemFromCloud(Guid projectId, Guid? versionId = null, LoadAudioSystemOptions options = null);
        bool ResetAudioSystem(bool prompt);
        void ResetAudioSystemAsync(bool prompt = false);
        void ResetEntityStatusTree(IEntity target, bool setBusy, bool skipMessages);
        bool SaveAudioSystemStatus(string path = null, SaveAudioSystemOptions options = null);
        void SaveAudioSystemStatusAsTemplateAsync();
        void SaveAudioSystemStatusAsync(string path = null, SaveAudioSystemOptions options = null);
        bool SaveAudioSystemStatusOverCurrent();
        void SaveAudioSystemStatusOverCurrentAsync();
        void SetAutoSaveTimer(TimeSpan interval);
        void SetIsCloudProject(bool isCloudProject);
        void SetProjectId(Guid id);
        void SetProjectVersionId(Guid id);
        void ClearInfo();
    }
}
