/*
 * Manages the one loaded audio system: loading it from files or cloud projects, saving it locally
 * or to the cloud, resetting it, timed auto-saves with pruning, crash-time emergency saves, preset
 * import and export, and a CSV bulk edit of networked devices. Loads, saves, resets and the
 * import/export methods run inside DoSystemBusyOperation, whose lock-guarded busy flag makes an
 * overlapping operation back off. DoIgnoreBusyOperation lifts that flag so a save can nest inside
 * a load or reset. Formats are resolved through IFileTypeManager by tag strings. A failed save
 * restores the project ids, name, folder and cloud flag it changed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Armonia.Common.Localization;
using Armonia.Common.Service;
using Armonia.Config;
using Armonia.Model;
using static Armonia.Model.AudioSystemV2Manager;
using Armonia.UI;
using Armonia.UI.Shell;
using Armonia.UI.SavingProjBox;
using Caliburn.Micro;
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.Configuration.Attributes;
using GarsalinSDK.Audio.Common;
using GarsalinSDK.Audio.Common.Enums;
using GarsalinSDK.Audio.Common.Interfaces;
using GarsalinSDK.Audio.Common.Localization;
using GarsalinSDK.Audio.Entities;
using GarsalinSDK.Audio.Entities.Enums;
using GarsalinSDK.Audio.Entities.Extensions;
using GarsalinSDK.Audio.Entities.GPI;
using GarsalinSDK.Audio.Entities.Interfaces;
using GarsalinSDK.Audio.Entities.PhysicalEntities;
using GarsalinSDK.Audio.Entities.Speakers;
using GarsalinSDK.Audio.Entities.Status;
using GarsalinSDK.Audio.Entities.Zones;
using GarsalinSDK.Audio.Projects.Cloud;
using GarsalinSDK.Audio.Projects.Cloud.Common;
using GarsalinSDK.Audio.Projects.Cloud.EventsArgs;
using GarsalinSDK.Audio.Projects.Cloud.Models;
using GarsalinSDK.Audio.Projects.Enums;
using GarsalinSDK.Audio.Projects.Interfaces;
using GarsalinSDK.Audio.Projects.Status.AudioSystem;
using GarsalinSDK.Audio.Windows;
using GarsalinSDK.Audio.Windows.Interfaces;
using GarsalinSDK.Audio.Windows.Status.Converters;
using GarsalinSDK.ComponentModel;
using GarsalinSDK.Controls.Layout;
using GarsalinSDK.Diagnostics.Logging;
using LogManager = GarsalinSDK.Diagnostics.Logging.LogManager;
using GarsalinSDK.Entities;
using GarsalinSDK.Entities.Components.Generic;
using GarsalinSDK.Entities.Enums;
using GarsalinSDK.Entities.Extensions;
using GarsalinSDK.Entities.Grouping;
using GarsalinSDK.Entities.Interfaces;
using GarsalinSDK.Events;
using GarsalinSDK.Events.Interfaces;
using GarsalinSDK.Extensions;
using GarsalinSDK.Globalization;
using GarsalinSDK.Globalization.Extensions;
using GarsalinSDK.Interfaces;
using GarsalinSDK.IO;
using GarsalinSDK.Model.Entities.Component.Impl;
using GarsalinSDK.MVVM;
using GarsalinSDK.MVVM.Enums;
using GarsalinSDK.MVVM.Interfaces;
using GarsalinSDK.MVVM.PromptBox;
using GarsalinSDK.MVVM.SelectPathDialog;
using GarsalinSDK.MVVM.Windows;
using GarsalinSDK.MVVM.Windows.Extensions;
using GarsalinSDK.MVVM.Windows.Interfaces;
using Syncfusion.Windows.Shared;
using Syncfusion.Windows.Shared.Resources;
using Exception = System.Exception;

namespace Armonia.Framework
{
    /// <summary>
    /// Registered for composition under both IAudioSystemManagementService and
    /// IProvideProjectInfos. ISupportEventDrivenCondition is implemented through FireEvent and the
    /// RaiseEvent event.
    /// </summary>
    [Export(typeof(IAudioSystemManagementService))]
    [Export(typeof(IProvideProjectInfos))]
    public class AudioSystemManagementService : IAudioSystemManagementService, IProvideProjectInfos, ISupportEventDrivenCondition
    {
        /// <summary>
        /// Rejects a null host, message-box, path-dialog or status delegate, and requires the host
        /// to also implement IAudioPluginHost because the AudioSystem property casts it on every
        /// access. A fresh ProjectId and ProjectVersionId give even an unsaved system distinct
        /// identities. No auto-save timer exists until SetAutoSaveTimer is first called.
        /// </summary>
        [ImportingConstructor]
        public AudioSystemManagementService(
            IArmoniaHostApplication host,
            IFileTypeManager fileTypeManager,
            ShowMessageBox showMessageBox,
            ShowSelectPathDialog showSelectPathDialog,
            ShowLocalizedStatusMessage showStatusMessage)
        {
            if (host == null)
            {
                throw new ArgumentNullException(nameof(host));
            }

            if (!(host is IAudioPluginHost))
            {
                throw new InvalidOperationException($"An host implementing {typeof(IAudioPluginHost)} is required");
            }

            if (showStatusMessage == null)
            {
                throw new ArgumentNullException(nameof(showStatusMessage));
            }

            if (showMessageBox == null)
            {
                throw new ArgumentNullException(nameof(showMessageBox));
            }

            if (showSelectPathDialog == null)
            {
                throw new ArgumentNullException(nameof(showSelectPathDialog));
            }

            m_host = host;
            m_fileTypeManager = fileTypeManager;
            ProjectId = Guid.NewGuid();
            ProjectVersionId = Guid.NewGuid();
            ViewsHostsSort = (int)ViewsHostsSorts.Custom;

            CurrentPath = string.Empty;
            m_showMessageBox = showMessageBox;
            m_showSelectPathDialog = showSelectPathDialog;
            m_showStatusMessage = showStatusMessage;

            // Registers this instance with the event manager; FireEvent later publishes load and
            // entity-reset events through RaiseEvent.
            IoC.Get<IEventManager>().StartMonitoring(this);

            // Subscribes to cloud save results so that each reported cloud save produces a user
            // notification through the handler below.
            GarsalinSDK.Audio.Projects.Cloud.CloudProjectsManager.Istance.ProjectSaved += CloudProjectsManager_OnProjectSaved;
        }

        /// <summary>
        /// Maps the cloud save result to a notification. SavedOnCloud gives the saved message as a
        /// plain message, and SavedOnLocalFolder gives the saved-locally message flagged as an
        /// error. Any other state keeps the defaults set first: the not-saved message as a warning.
        /// The title is the same in all three cases.
        /// </summary>
        private void CloudProjectsManager_OnProjectSaved(object sender, GarsalinSDK.Audio.Projects.Cloud.EventsArgs.ProjectVersionSaveResult e)
        {
            string title = LocalizationManager.GetResource(TextKeysArmoniaCommon.ProjectSavedInCloud);
            TextKey msg = TextKeysArmoniaCommon.ProjectHasntBeenSavedInCloud;
            GarsalinSDK.Entities.Enums.NotificationType type = GarsalinSDK.Entities.Enums.NotificationType.Warning;

            switch (e.Result)
            {
                case SaveProjectVersionResultState.SavedOnCloud:
                    msg = TextKeysArmoniaCommon.ProjectHasBeenSavedInCloud;
                    type = GarsalinSDK.Entities.Enums.NotificationType.Message;
                    break;
                case SaveProjectVersionResultState.SavedOnLocalFolder:
                    msg = TextKeysArmoniaCommon.ProjectHasBeenSavedInLocal;
                    type = GarsalinSDK.Entities.Enums.NotificationType.Error;
                    break;
            }

            IoC.Get<GarsalinSDK.Entities.INotificationProvider>().ShowNotification(title, LocalizationManager.GetResource(msg), type, 10);

        }

        #region Properties

        /// <summary>
        /// Casts the host on each access; the constructor has already checked that the cast
        /// succeeds.
        /// </summary>
        public AudioSystem AudioSystem
        {
            get { return ((IAudioPluginHost)m_host).AudioSystem; }
        }

        /// <summary>
        /// Requires the host to implement IAutoSaveHost as well; the cast happens on each access,
        /// as in the other auto-save members.
        /// </summary>
        public string AutoSavesDirectory
        {
            get { return ((IAutoSaveHost)m_host).AutoSavesDirectory; }
        }

        /// <summary>
        /// Changed only through setCurrentPath, so CurrentPathChanged fires. An empty string means
        /// the project has no saved location, and SaveAudioSystemStatusOverCurrent then opens the
        /// saving-project box instead of saving.
        /// </summary>
        public string CurrentPath { get; private set; }

        /// <summary>
        /// Like the other metadata setters, an equal value returns early, so reassigning the same
        /// text does not mark the project modified. The comparison is ordinal string equality, so
        /// null and empty count as different. For example, the first ClearInfo on a new instance
        /// changes null to "" and marks the project modified.
        /// </summary>
        public string ContactCompany
        {
            get => m_contactCompany;
            set
            {
                if (m_contactCompany == value)
                {
                    return;
                }

                m_contactCompany = value;
                IoC.Get<IModificationManager>().SetIsModified();
            }
        }

        public string ContactEmail
        {
            get => m_contactEmail;
            set
            {
                if (m_contactEmail == value)
                {
                    return;
                }

                m_contactEmail = value;
                IoC.Get<IModificationManager>().SetIsModified();
            }
        }

        public string ContactName
        {
            get => m_contactName;
            set
            {
                if (m_contactName == value)
                {
                    return;
                }

                m_contactName = value;
                IoC.Get<IModificationManager>().SetIsModified();
            }
        }

        public string ContactPhone
        {
            get => m_contactPhone;
            set
            {
                if (m_contactPhone == value)
                {
                    return;
                }

                m_contactPhone = value;
                IoC.Get<IModificationManager>().SetIsModified();
            }
        }

        /// <summary>
        /// Marks the project modified on change, like the metadata strings; ClearInfo resets it to
        /// false.
        /// </summary>
        public bool ExcludeLocalHost
        {
            get => m_excludeLocalHost;
            set
            {
                if (m_excludeLocalHost == value)
                {
                    return;
                }

                m_excludeLocalHost = value;
                IoC.Get<IModificationManager>().SetIsModified();
            }
        }

        /// <summary>
        /// Raises IsCloudProjectChanged with the old and new values. Unlike the metadata setters,
        /// it does not mark the project modified. SaveAudioSystemStatus reads it to decide whether
        /// a save with no forced location goes to the cloud.
        /// </summary>
        public bool IsCloudProject
        {
            get
            {
                return m_isCloudProject;
            }
            set
            {
                if (m_isCloudProject == value)
                {
                    return;
                }

                var oldValue = m_isCloudProject;
                m_isCloudProject = value;
                IsCloudProjectChanged?.Invoke(this, new ValueChangedEventArgs<bool>(oldValue, m_isCloudProject));
            }
        }

        /// <summary>
        /// This flag and the sort settings below are view state. Their setters neither mark the
        /// project modified nor raise events, and ClearInfo resets them.
        /// </summary>
        public bool IsShownViewsHostTab
        {
            get => m_isShownViewsHostTab;
            set
            {
                if (m_isShownViewsHostTab == value)
                {
                    return;
                }

                m_isShownViewsHostTab = value;
            }
        }

        /// <summary>
        /// Set only from cloud project data in LoadAudioSystemFromCloud; ClearInfo leaves it
        /// untouched.
        /// </summary>
        public DateTime LastModifiedDateTime { get; set; }

        public string ProjectCompany
        {
            get { return m_projectCompany; }
            set
            {
                if (m_projectCompany == value) { return; }
                m_projectCompany = value;
                IoC.Get<IModificationManager>().SetIsModified();
            }
        }

        /// <summary>
        /// Cloud folder that holds the project. SaveAudioSystemStatus may replace it with
        /// NewParentFolder and restores the old value if the save fails. ClearInfo does not clear
        /// it.
        /// </summary>
        public Guid ProjectFolderId { get; set; }

        /// <summary>
        /// Changed only through SetProjectId. Auto-saves use its "N" form as the name of their
        /// subfolder.
        /// </summary>
        public Guid ProjectId { get; private set; }

        public string ProjectLatLon
        {
            get => m_projectLatLon;
            set
            {
                if (m_projectLatLon == value) { return; }
                m_projectLatLon = value;
                IoC.Get<IModificationManager>().SetIsModified();
            }
        }

        public string ProjectLocation
        {
            get => m_projectLocation;
            set
            {
                if (m_projectLocation == value) { return; }
                m_projectLocation = value;
                IoC.Get<IModificationManager>().SetIsModified();
            }
        }

        /// <summary>
        /// Raises ProjectNameChanged before marking the project modified. A failed save that had
        /// applied NewProjectName sets the old name back through this setter, which raises the
        /// event and marks the project modified again.
        /// </summary>
        public string ProjectName
        {
            get => m_projectName;
            set
            {
                string oProjectName = m_projectName;
                if (oProjectName == value) { return; }

                m_projectName = value;
                ProjectNameChanged?.Invoke(this, new ValueChangedEventArgs<string>(oProjectName, m_projectName));
                IoC.Get<IModificationManager>().SetIsModified();
            }
        }

        public string ProjectNotes
        {
            get => m_projectNotes;
            set
            {
                if (m_projectNotes == value) { return; }
                m_projectNotes = value;
                IoC.Get<IModificationManager>().SetIsModified();
            }
        }

        public string ProjectType
        {
            get => m_projectType;
            set
            {
                if (m_projectType == value) { return; }
                m_projectType = value;
                IoC.Get<IModificationManager>().SetIsModified();
            }
        }

        /// <summary>
        /// Replaced with a new Guid on every System or SystemTemplate save attempt, and set back to
        /// the previous value when that save fails.
        /// </summary>
        public Guid ProjectVersionId { get; private set; }

        public bool ViewsHostsIsSortAsc
        {
            get => m_viewsHostsIsSortAsc;
            set
            {
                if (m_viewsHostsIsSortAsc == value)
                {
                    return;
                }

                m_viewsHostsIsSortAsc = value;
            }
        }

        /// <summary>
        /// Holds a ViewsHostsSorts value as an int; the constructor and ClearInfo set it to Custom.
        /// </summary>
        public int ViewsHostsSort
        {
            get => m_viewsHostsSort;
            set
            {
                if (m_viewsHostsSort == value)
                {
                    return;
                }

                m_viewsHostsSort = value;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised by LoadAudioSystem after the imported status is applied and before it returns.
        /// LoadAudioSystemFromCloud attaches a temporary handler here to copy cloud project info.
        /// </summary>
        public event EventHandler AudioSystemLoaded;

        /// <summary>
        /// Raised when the import returns false or throws; the failure message box is shown right
        /// after.
        /// </summary>
        public event EventHandler AudioSystemLoadFailed;

        /// <summary>
        /// Raised after confirmation and the system-mode switch, but before the current system is
        /// cleared.
        /// </summary>
        public event EventHandler AudioSystemLoading;

        /// <summary>
        /// Raised by ResetAudioSystemCore only after every clearing step has completed.
        /// </summary>
        public event EventHandler AudioSystemReset;

        /// <summary>
        /// Raised when any clearing step in ResetAudioSystemCore throws; the reset then returns
        /// false.
        /// </summary>
        public event EventHandler AudioSystemResetFailed;

        /// <summary>
        /// Raised after both confirmations in ResetAudioSystemCore, before anything is cleared.
        /// </summary>
        public event EventHandler AudioSystemResetting;

        public event EventHandler<ValueChangedEventArgs<string>> CurrentPathChanged;

        public event EventHandler<ValueChangedEventArgs<bool>> IsCloudProjectChanged;

        /// <summary>
        /// Raised by SetProjectId even when the new id equals the old one.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<Guid>> ProjectIdChanged;

        public event EventHandler<ValueChangedEventArgs<string>> ProjectNameChanged;

        public event EventHandler<ValueChangedEventArgs<Guid>> ProjectVersionIdChanged;

        /// <summary>
        /// Carries the events published by FireEvent to the event manager this instance registered
        /// with.
        /// </summary>
        public event GarsalinEventHandler RaiseEvent;

        #endregion

        #region Private Methods

        /// <summary>
        /// Timer callback, run on a thread-pool thread. It reschedules itself for 30 seconds when
        /// the system is busy, nothing changed since the last auto-save, an automated test is
        /// running, or the last change is newer than SECONDS_OF_INACTIVITY_BEFORE_AUTOSAVING.
        /// Otherwise it writes a .paw4 file into a per-project subfolder and then prunes every
        /// project subfolder. Errors are logged rather than thrown.
        /// </summary>
        private void autoSaveAudioSystemStatus()
        {
            try
            {
                // suppressMessages keeps the busy check from opening a message box from the timer
                // thread.
                if (CheckSystemIsBusy(suppressMessages: true) || !IoC.Get<IModificationManager>().AutoSaveIsModified
                                                              || IoC.Get<IShell>().IsAutoTestRunning)
                {
                    // Change(interval, interval) also sets the period to 30 seconds, so polling
                    // repeats every 30 seconds until a save sets the configured delay back through
                    // ResetAutoSaveTimer.
                    SetAutoSaveTimer(TimeSpan.FromSeconds(30));
                    return;
                }

                // Waits for the user to pause. If the last change is 20 seconds old, the timer is
                // set for 30 more seconds. If nothing changes in between, the change is 50 seconds
                // old on the next tick, which is above 45, so the save proceeds.
                if ((IoC.Get<IModificationManager>().AutoSaveIsModified &&
                     IoC.Get<IModificationManager>().GetTimeSpanFromLastAutoSaveModification().TotalSeconds <
                     SECONDS_OF_INACTIVITY_BEFORE_AUTOSAVING))
                {
                    SetAutoSaveTimer(TimeSpan.FromSeconds(30));
                    return;
                }

                GarsalinSDK.IO.Directory.Ensure(AutoSavesDirectory);

                // Example: with CurrentPath ending in "Hall.paw4", the name is AUTOSAVE_, then the
                // time-based name, then "_Hall.paw4". An unsaved project gets only the time-based
                // name followed by ".paw4".
                string autosaveFileName = @"AUTOSAVE_" + GarsalinSDK.IO.Path.GetTimeBasedFileName(DateTime.Now);

                if (!string.IsNullOrEmpty(CurrentPath))
                {
                    autosaveFileName += "_" + System.IO.Path.GetFileNameWithoutExtension(CurrentPath) + ".paw4";
                }
                else
                {
                    autosaveFileName += ".paw4";
                }

                // Each project gets its own subfolder, named by ProjectId in "N" format (32 hex
                // digits without hyphens), so pruning counts files per project.
                var autosaveSubDir = System.IO.Path.Combine(AutoSavesDirectory, ProjectId.ToString("N"));
                GarsalinSDK.IO.Directory.Ensure(autosaveSubDir);

                // Goes through the normal save path with AutoSave options: forced local and no
                // message boxes. On success only the auto-save dirty flag is cleared, leaving
                // CurrentPath and the user-visible modified state as they were. The save's finally
                // block calls ResetAutoSaveTimer, which restores the configured interval.
                SaveAudioSystemStatus(System.IO.Path.Combine(autosaveSubDir, autosaveFileName), AdvancedSaveAudioSystemOptions.AutoSave);

                // A maximum of zero or less skips all pruning, including the 180-day cleanup and
                // the removal of empty subfolders.
                if (((IAutoSaveHost)m_host).AutoSavesMaxFiles > 0)
                {
                    // Walks the subfolders of all projects, not only the current one.
                    foreach (string autosavedSubDir in System.IO.Directory.GetDirectories(AutoSavesDirectory))
                    {

                        // The wildcard "*.paw*" also matches other extensions, so the Where clause
                        // keeps only .paw3 and .paw4 before sorting with FileCreationTimeComparer.
                        var files = GarsalinSDK.IO.Directory.GetFileInfos(autosavedSubDir, "*.paw*", SearchOption.TopDirectoryOnly)
                            .Where(x => x.Extension.EqualsAny(StringComparison.OrdinalIgnoreCase, ".paw3", ".paw4"))
                            .AsList()
                            .ToSortedList(GarsalinSDK.IO.Directory.FileCreationTimeComparer.Default, true);

                        // A subfolder with no auto-save files is removed together with its
                        // contents. A failure is logged and the loop moves on.
                        if (files.Count == 0)
                        {
                            try
                            {
                                System.IO.Directory.Delete(autosavedSubDir, recursive: true);
                            }
                            catch (Exception e)
                            {
                                LogManager.Write(LogMessageType.Error, "Could not remove oldest auto-save subfolder ({0}){1}", autosavedSubDir, Environment.NewLine + e);
                            }

                            continue;
                        }

                        // Deletes from the head of the sorted list. With 7 files and a maximum of
                        // 5, excess is 2. At i=0 the code deletes files[0] and RemoveAt shifts the
                        // list; i drops to -1 and excess to 1, the loop increments i to 0, and the
                        // new files[0] is deleted. Excess is then 0 and the loop ends. An entry
                        // whose file is already gone is skipped and still counts toward excess; a
                        // negative excess deletes nothing.
                        var excess = files.Count - ((IAutoSaveHost)m_host).AutoSavesMaxFiles;
                        for (int i = 0; i < excess; i++)
                        {
                            if (!string.IsNullOrEmpty(files[i].FullName) && File.Exists(files[i].FullName))
                            {
                                try
                                {
                                    File.Delete(files[i].FullName);
                                }
                                catch (Exception x)
                                {
                                    LogManager.Write(LogMessageType.Error, "Could not remove oldest auto-save file ({0}){1}", files[i].FullName, Environment.NewLine + x);
                                }

                                // RemoveAt runs even when File.Delete failed, so the 180-day pass
                                // below does not try that entry again.
                                files.RemoveAt(i);
                                i--;
                                excess--;
                            }
                        }

                        //try to remove file older than 180 days
                        foreach (var fileInfo in files.Where(x => (DateTime.Now - x.CreationTime).TotalDays > 180).ToList().Where(fileInfo => !string.IsNullOrEmpty(fileInfo.FullName) && File.Exists(fileInfo.FullName)))
                        {
                            try
                            {
                                File.Delete(fileInfo.FullName);
                            }
                            catch (Exception x)
                            {
                                LogManager.Write(LogMessageType.Error, "Could not remove oldest auto-save file ({0}){1}", fileInfo.FullName, Environment.NewLine + x);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogManager.Write(LogMessageType.Error, "Could not perform auto-save{0}", Environment.NewLine + e);
            }
        }

        /// <summary>
        /// Returns target to the values of a freshly created entity. After an optional confirmation
        /// it builds a throwaway entity of the same model and strips group, zone, speaker and GPI
        /// assignments. It resets container children without prompting and resets physical and
        /// touch-panel state. It then copies the throwaway entity's status tree onto target.
        /// Returns false only when the user declines.
        /// </summary>
        private bool internalResetEntityStatusTree(IEntity target, bool skipMessages)
        {
            var result = MessageBoxResult.Yes;
            if (!skipMessages)
            {
                // The question runs through Execute.OnUIThread so it can be asked when this method
                // runs off the UI thread; result is read after that call returns.
                Execute.OnUIThread(() =>
                {
                    result = m_showMessageBox(LocalizationManager.GetResource(AudioCommonTextKeys.ConfirmOverrideSettings),
                        LocalizationManager.GetResource(AudioCommonTextKeys.OverrideSettingsQuestion),
                        MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                });
            }

            if (result != MessageBoxResult.Yes)
            {
                return false;
            }

            // The new Guid keeps the scratch entity separate from target. The scratch entity is
            // disposed below once its status has been copied.
            var newT = target.Model.CreateEntity(Guid.NewGuid());

            // First clears what the target holds (group members, zone contents), then the
            // relations that hold the target (speaker, group and zone assignments), so no relation
            // survives the reset.
            if (target is IGroup targetGroup)
            {
                targetGroup.Members.Clear();
            }

            if (target is IZone targetZone)
            {
                targetZone.Zoned.Clear();
            }

            if (target is ISpeaker targetSpeaker)
            {
                targetSpeaker.Unassign();
            }

            if (target is ISpeakerableEntity targetSpeakerableEntity)
            {
                targetSpeakerableEntity.Unassign();
            }

            // The IGroupable overload removes target from its own groups; the IGroupableEntity
            // overload does the same for each child groupable.
            if (target is IGroupable targetGroupable)
            {
                removeAssignedGroups(targetGroupable);
            }

            if (target is IGroupableEntity targetGroupableEntity)
            {
                removeAssignedGroups(targetGroupableEntity);
            }

            if (target is IZoneable targetZoneable)
            {
                targetZoneable.Unassign();
            }

            if (target is IZoneableEntity targetZoneableEntity)
            {
                targetZoneableEntity.Unassign();
            }

            if (target is IEntityContainer targetContainer)
            {
                foreach (var entity in targetContainer.Entities)
                {
                    // Children are reset with skipMessages true, so the user confirms once for the
                    // whole tree. Their return value is ignored because, without a prompt, it is
                    // always true.
                    internalResetEntityStatusTree(entity, skipMessages: true);
                }
            }

            if (target is IProvideGPI source)
            {
                foreach (var gpi in source.Gpis)
                {
                    gpi.TryAssign(null);
                }
            }

            if (target is IPhysicalEntity physicalEntity)
            {
                physicalEntity.Reset();
            }

            if (target is ITouchPanelEntity touchPanelEntity)
            {
                touchPanelEntity.Reset();
            }

            // Reads the scratch entity's settable values without status properties, so only what
            // SetProperties can write is copied onto target.
            var clearStatus = newT.GetStatusTree(
                includeStatusProperties: false,
                statusOperation: StatusOperation.SetProperties);

            target.SetStatusTree(
                clearStatus,
                includeStatusProperties: false,
                setOnLocalHost: true,
                statusOperation: StatusOperation.SetProperties);

            newT.DisposeIfPossible();

            // OnReset runs only after the new values are in place. The event-driven condition
            // fired next requires target to implement ISupportEventDrivenCondition; otherwise that
            // cast throws after the reset has already been applied.
            if (target is IResetAware resetAware)
            {
                resetAware.OnReset();
            }

            ((ISupportEventDrivenCondition)target).FireEvent(true, "{A43FF8FE-0639-4207-8DA9-D3A83EB420A1}", target.Name);
            return true;
        }

        /// <summary>
        /// Decides whether the current system may be replaced. With unsaved changes the user picks
        /// Yes (save first and continue only if the save succeeds), No (discard and continue) or
        /// Cancel, which is also the default. With no changes it behaves as No and continues
        /// without asking.
        /// </summary>
        private bool manageAudioSystemTransition()
        {
            var lContinue = false;
            var askString = LocalizationManager.GetResource(TextKeysArmoniaCommon.ConfirmCurrentAudioSystemSaveBeforeChange);

            MessageBoxResult result;

            if (IoC.Get<IModificationManager>().IsModified)
            {
                result = m_showMessageBox(
                    askString,
                    LocalizationManager.GetResource(TextKeysArmoniaCommon.ChangeAudioSystemQuestion),
                    MessageBoxButton.YesNoCancel,
                    MessageBoxImage.Question,
                    MessageBoxResult.Cancel);
            }
            else
            {
                result = MessageBoxResult.No;
            }

            if (result == MessageBoxResult.No || result == MessageBoxResult.Yes)
            {
                lContinue = true;

                if (result == MessageBoxResult.Yes)
                {
                    // LoadAudioSystem and ResetAudioSystemCore reach this point from inside
                    // DoSystemBusyOperation, so a nested save would see the busy flag and give up.
                    // DoIgnoreBusyOperation clears the flag for the save and restores it
                    // afterwards.
                    DoIgnoreBusyOperation(() =>
                    {
                        lContinue = SaveAudioSystemStatusOverCurrent();
                    });
                }
            }

            return lContinue;
        }

        /// <summary>
        /// Accepts null because ImportEntityStatusTree passes target as IGroupableEntity, which is
        /// null for other entities. Removes each child groupable from its groups; the entity itself
        /// is handled only where the caller also treats it as IGroupable.
        /// </summary>
        private static void removeAssignedGroups(IGroupableEntity target)
        {
            if (target == null)
            {
                return;
            }

            foreach (var entity in target.Groupables)
            {
                removeAssignedGroups(entity);
            }
        }

        /// <summary>
        /// Iterates a copy of Groups because removing target from a group's Members may change
        /// target.Groups. The IndexOf check skips a group that is no longer listed by the time the
        /// loop reaches it.
        /// </summary>
        private static void removeAssignedGroups(IGroupable target)
        {
            foreach (var group in target.Groups.ToArray())
            {
                var index = target.Groups.IndexOf(group);
                if (index >= 0)
                {
                    target.Groups.ElementAt(index).Members.Remove(target);
                }
            }
        }

        /// <summary>
        /// Raises CurrentPathChanged with the old and new values even when they are equal.
        /// </summary>
        private void setCurrentPath(string value)
        {
            string oldPathName = CurrentPath;
            CurrentPath = value;

            CurrentPathChanged?.Invoke(this, new ValueChangedEventArgs<string>(oldPathName, value));
        }

        /// <summary>
        /// Writes the flag without the lock; only DoSystemBusyOperation takes m_systemBusyLock,
        /// around its test-and-set.
        /// </summary>
        private void setSystemBusyStatus(bool status)
        {
            m_systemIsBusy = status;
        }

        /// <summary>
        /// Scheduled on the next UI cycle so that callers on other threads can report a failure.
        /// The status bar and the modal box both receive the path, or the project name or id for
        /// cloud loads.
        /// </summary>
        private void showLoadFailedMsgBox(string path)
        {
            Task.Factory.StartOnNextUiCycle(() =>
            {
                m_showStatusMessage(LogMessageType.Error, TextKeysArmoniaCommon.LoadFileFailedFormat.LocalizationSource, TextKeysArmoniaCommon.LoadFileFailedFormat.Key, path);
                m_showMessageBox(string.Format(LocalizationManager.GetResource(TextKeysArmoniaCommon.CannotLoadFileFormat), path),
                    LocalizationManager.GetResource(TextKeysArmoniaCommon.LoadFailedExclamation),
                    MessageBoxButton.OK, MessageBoxImage.Error);
            });
        }

        /// <summary>
        /// Same pattern for cloud loads that fail for lack of a connection, using the no-connection
        /// texts; the next method does the same for projects that were not found.
        /// </summary>
        private void showLoadFailedNoConnectionMsgBox(string path)
        {
            Task.Factory.StartOnNextUiCycle(() =>
            {
                m_showStatusMessage(LogMessageType.Error, TextKeysArmoniaCommon.LoadFileFailedNoConnectionFormat.LocalizationSource, TextKeysArmoniaCommon.LoadFileFailedNoConnectionFormat.Key, path);
                m_showMessageBox(string.Format(LocalizationManager.GetResource(TextKeysArmoniaCommon.CannotLoadFileNoConnectionFormat), path),
                    LocalizationManager.GetResource(TextKeysArmoniaCommon.YouAreOffline),
                    MessageBoxButton.OK, MessageBoxImage.Error);
            });
        }

        private void showLoadFailedNotFoundMsgBox(string path)
        {
            Task.Factory.StartOnNextUiCycle(() =>
            {
                m_showStatusMessage(LogMessageType.Error, TextKeysArmoniaCommon.LoadFileFailedNotFoundFormat.LocalizationSource, TextKeysArmoniaCommon.LoadFileFailedNotFoundFormat.Key, path);
                m_showMessageBox(string.Format(LocalizationManager.GetResource(TextKeysArmoniaCommon.CannotLoadFileNotFoundFormat), path),
                    LocalizationManager.GetResource(TextKeysArmoniaCommon.LoadFailedExclamation),
                    MessageBoxButton.OK, MessageBoxImage.Error);
            });
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Replaces the loaded system with a file. It resolves the path (with a dialog if the path
        /// is empty), checks that the file exists, confirms the transition and forces offline mode.
        /// It then raises AudioSystemLoading, optionally clears the current system, sets IsLocked,
        /// imports through IFileTypeManager and applies the status. Returns true only when the
        /// import succeeded. A failure while clearing is rethrown.
        /// </summary>
        protected bool LoadAudioSystem(string path, AdvancedLoadAudioSystemOptions options)
        {
            // The "System" handler must be registered even for template loads, which import
            // through "SystemTemplate" below.
            if (!m_fileTypeManager.CanImport("System"))
            {
                LogManager.WriteError("No fileType handler found fo paw files");
                return false;
            }

            if (string.IsNullOrEmpty(path))
            {
                string dialogFilter;
                if (!m_fileTypeManager.TryGetDialogFilter("System", FileDialogType.Import,
                    out dialogFilter) ||
                    !m_fileTypeManager.TryGetDialogExtensions("System",
                        FileDialogType.Import, out string[] dialogExtensions))
                {
                    LogManager.WriteError("No fileType extensions found for importing audio system files");
                    return false;
                }

                string filter;

                // With several importable extensions, an all-types entry is put first. For
                // [".paw3", ".paw4"], fileExtensions is "*.paw3;*.paw4", and the filter starts
                // with "All Audio System files (*.paw3;*.paw4)|*.paw3;*.paw4|" before the per-type
                // filter.
                if (dialogExtensions.Length > 1)
                {
                    string fileExtensions = string.Join(';', dialogExtensions.Select(x => $"*{x}"));
                    filter = $"All Audio System files ({fileExtensions})|{fileExtensions}|{dialogFilter}";
                }
                else
                {
                    filter = dialogFilter;
                }

                var result = m_showSelectPathDialog(new SelectPathDialogOptions(SelectPathDialogMode.Open)
                {
                    Filter = filter,
                });
                if (result.WasCanceled)
                {
                    options.OnLoadCanceled?.Invoke();

                    LogManager.WriteWarning("AudioSystem load canceled by the user");

                    return false;
                }

                // Only the first selected path is used.
                path = result.Paths.First();
            }

            if (!File.Exists(path))
            {
                LogManager.WriteError($"File {path} does not exists");
                return false;
            }

            // SkipConfirmation bypasses the save-before-change question. Declining or cancelling
            // calls OnLoadCanceled, just as a cancelled dialog does.
            if (!options.SkipConfirmation && !manageAudioSystemTransition())
            {
                options.OnLoadCanceled?.Invoke();

                LogManager.WriteWarning("AudioSystem load canceled by the user");

                return false;
            }

            // Ordinal, case-sensitive comparison: only the lowercase .pawtpl and .pawtpl2
            // extensions count as templates.
            var loadingTemplate = System.IO.Path.GetExtension(path) == ".pawtpl"
                                  || System.IO.Path.GetExtension(path) == ".pawtpl2";

            // The system goes offline for every non-template load, and for template loads when it
            // is currently deployed. A template loaded while not deployed keeps the current mode.
            if (!loadingTemplate || IoC.Get<IProvideSystemMode>().SystemMode == SystemMode.Deployed)
            {
                LogManager.WriteInformation($"Setting system mode to offline because we are not loading a template or because the system is deployed (loadingTemplate: {loadingTemplate})");
                GarsalinSDK.Extensions.TaskExtensions.SafeGetResult(async () => await IoC.Get<IProvideSystemMode>().TrySetSystemMode(SystemMode.Offline));
            }

            options.OnLoadStarted?.Invoke();

            AudioSystemLoading?.Invoke(this, EventArgs.Empty);
            LogManager.WriteTrace($"AudioSystem load started ({path}){(loadingTemplate ? " TEMPLATE-MODE" : "")}");

            // With ResetActualSystem, the project info, the audio system and the layouts are
            // cleared before the import; the progress status is shown and then hidden in finally.
            // An exception here is logged and rethrown, which ends the load without
            // AudioSystemLoadFailed or the failure box.
            if (options.ResetActualSystem)
            {
                IoC.Get<ShowLocalizedSaveStatusMessage>()(true, true, 0, TextKeysArmoniaCommon.ClearingSystem.LocalizationSource, TextKeysArmoniaCommon.ClearingSystem.Key);
                LogManager.WriteTrace("Clearing current system");

                try
                {
                    ClearInfo();
                    AudioSystem.Reset();

#pragma warning disable BL0006
                    LayoutManager.ClearAll();
#pragma warning restore BL0006
                }
                catch (Exception e)
                {
                    LogManager.WriteError(e.GetLogMessage());
                    throw;
                }
                finally
                {
                    IoC.Get<ShowLocalizedSaveStatusMessage>()(false, false, 100, TextKeysArmoniaCommon.EmptyText.LocalizationSource, TextKeysArmoniaCommon.EmptyText.Key);
                }

                LogManager.WriteTrace("Current system cleared!");
            }

            // Restarts the auto-save countdown from the configured delay, so the new system is not
            // auto-saved right away.
            ResetAutoSaveTimer();

            // Recovered and template-loaded systems start as modified, so replacing them later
            // goes through the save question in manageAudioSystemTransition. A normal load starts
            // clean.
            IoC.Get<IModificationManager>().SetIsModified(options.LoadFromRecovery || loadingTemplate);

            // IsLocked stays true across the import and is cleared at the end on success and
            // failure alike, because exceptions from the import are caught below.
            IoC.Get<IModificationManager>().IsLocked = true;

            Task.Factory.StartOnNextUiCycle(() =>
            {
                m_showStatusMessage(LogMessageType.Information, TextKeysArmoniaCommon.LoadingFileFormat.LocalizationSource, TextKeysArmoniaCommon.LoadingFileFormat.Key, path);
            });

            AudioSystemStatus loadedStatus = null;
            bool loaded = false;
            try
            {
                // Templates import through the "SystemTemplate" handler and everything else
                // through "System". Both yield an AudioSystemStatus, applied with TemplateImport
                // or Import respectively.
                loaded = m_fileTypeManager.TryImport(System.IO.Path.GetExtension(path) == ".pawtpl" ||
                                                            System.IO.Path.GetExtension(path) == ".pawtpl2"
                    ? "SystemTemplate"
                    : "System",
                    path,
                    out loadedStatus);

                if (loaded)
                {
                    AudioSystem.SetStatus(loadedStatus, loadingTemplate ? StatusOperation.TemplateImport : StatusOperation.Import);

                    // The path is updated only when the whole system was replaced and the caller
                    // did not ask to keep the old one. It is kept for cloud projects and .paw4
                    // files; for anything else, such as a .paw3 or a template, it becomes empty,
                    // so the next save over current asks for a location. IsCloudProject here still
                    // has its value from before this load.
                    if (options.ResetActualSystem && !options.KeepActualSystemPath)
                    {
                        setCurrentPath(IsCloudProject || System.IO.Path.GetExtension(path) == ".paw4" ? path : string.Empty);
                    }

                    LogManager.Write(LogMessageType.Information, "Successfully loaded audio system file ({0})", path);
                    // The loaded message and, for files not in the latest format, an old-file
                    // warning are shown on the UI thread rather than from the loading thread.
                    Task.Factory.StartOnNextUiCycle(() =>
                    {
                        m_showStatusMessage(LogMessageType.Information, TextKeysArmoniaCommon.LoadedFileFormat.LocalizationSource, TextKeysArmoniaCommon.LoadedFileFormat.Key, path);

                        if (!loadedStatus.WasFileLastVersion)
                        {
                            m_showMessageBox(LocalizationManager.GetResource(TextKeysArmoniaCommon.WarningOldFile), LocalizationManager.GetResource(AudioCommonTextKeys.WarningExclamation),
                                MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }, 100);

                    AudioSystemLoaded?.Invoke(this, EventArgs.Empty);

                    // ProjectName is used unless it is null. An empty name, as ClearInfo leaves
                    // it, is passed unchanged rather than replaced by the file name.
                    FireEvent(true, "{B6EBE267-2E5A-4EB6-9C93-17802F27434E}", ProjectName ?? System.IO.Path.GetFileNameWithoutExtension(path));
                }
                else
                {
                    LogManager.Write(LogMessageType.Error, "Unsuccessfully loaded audio system file ({0})", path);
                }
            }
            catch (Exception e)
            {
                loaded = false;
                LogManager.WriteError(e.GetLogMessage($"Could not load audio system file ({path})"));
            }

            // An unsuccessful import and one that throws both count as a failed load.
            if (!loaded)
            {
                AudioSystemLoadFailed?.Invoke(this, EventArgs.Empty);

                showLoadFailedMsgBox(path);
            }

            // The desynch handling mode goes back to warning after every load that reached the
            // import, successful or not.
            IoC.Get<IModificationManager>().IsLocked = false;
            IoC.Get<IDesynchHandler>().DesynchAction = DesynchHandlingMode.ShowWarning;
            return loaded;
        }

        /// <summary>
        /// Saves the whole system under the busy flag, with messages suppressed for auto-saves or
        /// on request. It snapshots the project id, version id, name, folder and cloud flag, then
        /// applies the requested changes. It exports to a local file, or to a temporary .paw4
        /// uploaded as a new cloud version, and on failure restores the snapshot values it changed.
        /// OnSaveCompleted receives the result, or false when the system was busy.
        /// </summary>
        protected bool SaveAudioSystemStatus(string path, AdvancedSaveAudioSystemOptions options)
        {
            return this.DoSystemBusyOperation(options.SuppressMessages || options.IsAutoSave, () =>
            {
                if (!m_fileTypeManager.CanExport("System"))
                {
                    return false;
                }

                // Saving is refused when the installation system reports scenes that are not
                // coherent. The save then ends without messages and without OnSaveCanceled.
                if (!GarsalinSDK.Audio.Entities.InstallSys.InstallationSystemManager.Instance.EnsureScenesCoherence())
                {
                    return false;
                }

                var oldIsCloudProject = IsCloudProject;
                string oldName = ProjectName;

                var oldProjectFolderId = ProjectFolderId;

                var oldProjectId = ProjectId;
                var oldProjectVersionId = ProjectVersionId;
                // The cloud is chosen when the caller forces it, or when no location is forced and
                // the project is already a cloud project. A forced Local wins over IsCloudProject,
                // which keeps AutoSave and Template saves local.
                var saveOnCloud = (options.ForceLocation == SaveAudioSystemOptions.Location.Cloud) || (options.ForceLocation == null && IsCloudProject);

                // A cloud save needs no path, since it writes to a temporary file below; a local
                // save without a path asks for one.
                if (string.IsNullOrEmpty(path) && !saveOnCloud)
                {
                    //filename is empty so we prompt a choose path dialog
                    var dialogFilter = m_fileTypeManager.GetDialogFilter("System", FileDialogType.Export);
                    var result = m_showSelectPathDialog(new SelectPathDialogOptions(SelectPathDialogMode.Create)
                    {
                        Filter = dialogFilter
                    });

                    if (result.WasCanceled)
                    {
                        options.OnSaveCanceled?.Invoke();
                        return false;
                    }

                    path = result.Paths.First();
                }

                options.OnSaveStarted?.Invoke();

                var exportResult = false;
                bool wasConflict = false;
                try
                {
                    m_showStatusMessage(LogMessageType.Information, TextKeysArmoniaCommon.SavingFileFormat.LocalizationSource, TextKeysArmoniaCommon.SavingFileFormat.Key, path);

                    var tag = string.Empty;

                    if (saveOnCloud)
                    {
                        // For cloud saves the caller's path is replaced by a unique temporary
                        // .paw4. On success, setCurrentPath records this temporary path as
                        // CurrentPath.
                        path = TempManager.GetUniqueTempFileName(".paw4");
                    }

                    var extension = System.IO.Path.GetExtension(path);

                    // The extension picks the export handler: .paw4 and .pawbench use "System",
                    // and .pawtpl2 uses "SystemTemplate". Any other extension, such as .paw3,
                    // leaves tag empty, so nothing is exported and the save takes the failure path
                    // with its error box.
                    if (extension == ".paw4" || extension == ".pawbench")
                    {
                        tag = "System";
                    }
                    else if (System.IO.Path.GetExtension(path) == ".pawtpl2")
                    {
                        tag = "SystemTemplate";
                    }

                    if (!string.IsNullOrWhiteSpace(tag))
                    {
                        // Each System or SystemTemplate save gets a new version id, and
                        // ChangeProjectId also gives the project a new id. The previous values
                        // were captured above for rollback.
                        if (options.ChangeProjectId)
                        {
                            //set project id and new Verion ID
                            SetProjectId(Guid.NewGuid());
                            SetProjectVersionId(Guid.NewGuid());
                        }
                        else
                        {
                            SetProjectVersionId(Guid.NewGuid());
                        }

                        // Only an explicit user save with a forced location moves the project
                        // between cloud and local. Auto-saves and templates force Local without
                        // changing IsCloudProject.
                        if (options.ForceLocation != null && !options.IsAutoSave && !options.IsTemplate)
                        {
                            IsCloudProject = (options.ForceLocation == SaveAudioSystemOptions.Location.Cloud);
                        }

                        if (options.NewProjectName != null)
                        {
                            ProjectName = options.NewProjectName;
                        }

                        if (options.NewParentFolder != null)
                        {
                            ProjectFolderId = options.NewParentFolder.Value;
                        }

                        // The second ExportAudioSystemParams argument is true only for an explicit
                        // local save that is not an auto-save.
                        exportResult = m_fileTypeManager.TryExport(tag, path, new ExportAudioSystemParams(AudioSystem, options.ForceLocation == SaveAudioSystemOptions.Location.Local && !options.IsAutoSave));
                        if (saveOnCloud && exportResult)
                        {
                            IoC.Get<ShowLocalizedSaveStatusMessage>()(true, true, 0, TextKeysArmoniaCommon.SavingElement.LocalizationSource, TextKeysArmoniaCommon.SavingElement.Key, "on Cloud");
                            try
                            {
                                // Uploads the temporary file as a new version in the FileV2 format
                                // and waits for the result. A null result or a Faulted state turns
                                // the save into a failure and sets wasConflict, which suppresses
                                // the generic error box below.
                                var saveProjectResult = GarsalinSDK.Extensions.TaskExtensions.SafeGetResult(() =>
                                    GarsalinSDK.Audio.Projects.Cloud.CloudProjectsManager.Istance.SaveVersion(path, options.NewVersionName, false, GarsalinSDK.WebSDK.CloudProjects.Enums.ProjectVersionFileFormat.FileV2
                                    ));
                                if (saveProjectResult == null || saveProjectResult.Result == GarsalinSDK.Audio.Projects.Enums.SaveProjectVersionResultState.Faulted)
                                {
                                    exportResult = false;
                                    wasConflict = true;
                                }

                            }
                            finally
                            {
                                IoC.Get<ShowLocalizedSaveStatusMessage>()(false, false, 100, TextKeysArmoniaCommon.EmptyText.LocalizationSource, TextKeysArmoniaCommon.EmptyText.Key);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    exportResult = false;
                    LogManager.Write(LogMessageType.Error, "Could not save audio system file ({0}){1}", path, Environment.NewLine + e);
                }
                finally
                {
                    // The timer is re-armed after every save attempt, successful or not, including
                    // the auto-save that triggered it.
                    ResetAutoSaveTimer();

                    if (exportResult)
                    {
                        // Success handling depends on the kind of save. An auto-save clears only
                        // the auto-save flag, and a template changes neither path nor modified
                        // state. A normal save records the path and clears the modified flag.
                        if (options.IsAutoSave)
                        {
                            IoC.Get<IModificationManager>().SetAutoSaveIsModified(false);
                        }
                        else
                        {
                            if (!options.IsTemplate)
                            {
                                setCurrentPath(path);
                                IoC.Get<IModificationManager>().SetIsModified(false);
                            }
                        }

                        LogManager.Write(LogMessageType.Information, "Successfully saved audio system file ({0})", path);
                        m_showStatusMessage(LogMessageType.Information, TextKeysArmoniaCommon.SavedFileFormat.LocalizationSource, TextKeysArmoniaCommon.SavedFileFormat.Key, path);
                    }
                    else
                    {

                        // The rollback mirrors the changes made above. SetProjectId and
                        // SetProjectVersionId raise their events again, and the property setters
                        // raise theirs when the restored value differs.
                        if (options.ChangeProjectId)
                        {
                            SetProjectId(oldProjectId);
                            SetProjectVersionId(oldProjectVersionId);
                        }
                        else
                        {
                            SetProjectVersionId(oldProjectVersionId);
                        }

                        if (options.ForceLocation != null)
                        {
                            IsCloudProject = oldIsCloudProject;
                        }

                        if (options.NewProjectName != null)
                        {
                            ProjectName = oldName;
                        }

                        if (options.NewParentFolder != null)
                        {
                            ProjectFolderId = oldProjectFolderId;
                        }

                        LogManager.Write(LogMessageType.Information, "Unsuccessfully saved audio system file ({0})", path);
                        m_showStatusMessage(LogMessageType.Error, TextKeysArmoniaCommon.SaveFileFailedFormat.LocalizationSource, TextKeysArmoniaCommon.SaveFileFailedFormat.Key, path);

                        // The error box is skipped for auto-saves, for suppressed messages and for
                        // cloud upload failures (wasConflict).
                        if (!options.IsAutoSave && !options.SuppressMessages && !wasConflict)
                        {
                            m_showMessageBox(string.Format(LocalizationManager.GetResource(TextKeysArmoniaCommon.CannotSaveFileFormat), path),
                            LocalizationManager.GetResource(TextKeysArmoniaCommon.SaveFailedExclamation),
                                MessageBoxButton.OK, MessageBoxImage.Error);
                        }

                    }
                }

                return exportResult;
            }, options.OnSaveCompleted);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Clears the busy flag while action runs, then restores its earlier value even if action
        /// throws. A DoSystemBusyOperation inside action sets the flag to true and then to false in
        /// its own finally; the restore here puts back the outer operation's true.
        /// </summary>
        public void DoIgnoreBusyOperation(Action action)
        {
            var oldIsBusy = m_systemIsBusy;
            setSystemBusyStatus(false);

            try
            {
                action();
            }
            finally
            {
                setSystemBusyStatus(oldIsBusy);
            }
        }

        /// <summary>
        /// Runs action only when no other busy operation is active. When busy, it reports through
        /// CheckSystemIsBusy (a warning box unless suppressed), passes default(T) to
        /// onOperationCompleted (false for bool) and returns that default without running action.
        /// Otherwise onOperationCompleted gets the result. An exception is logged and rethrown
        /// without calling it.
        /// </summary>
        public T DoSystemBusyOperation<T>(bool suppressMessages, Func<T> action, Action<T> onOperationCompleted)
        {
            // The flag is tested and set under a lock, so the auto-save timer and a user save or
            // load cannot both pass the test.
            bool wasBusy;
            lock (m_systemBusyLock)
            {
                wasBusy = m_systemIsBusy;
                setSystemBusyStatus(true);
            }

            if (wasBusy)
            {
                CheckSystemIsBusy(suppressMessages);
                onOperationCompleted?.Invoke(default(T));
                return default(T);
            }

            try
            {
                var res = action();
                onOperationCompleted?.Invoke(res);
                return res;
            }
            catch (Exception e)
            {
                LogManager.WriteError(e.GetLogMessage());
                throw;
            }
            finally
            {
                // Clears the flag to false rather than restoring the earlier value;
                // DoIgnoreBusyOperation restores the outer value after a nested run.
                setSystemBusyStatus(false);
            }
        }

        /// <summary>
        /// Writes one CSV row per remoteable entity whose link is active, using BulkEditData's
        /// indexed columns. Offline devices are left out, so the file holds only devices that
        /// BulkEditImport can apply to.
        /// </summary>
        public void BulkEditExport()
        {
            DoSystemBusyOperation(false, () =>
            {
                var result = m_showSelectPathDialog(new SelectPathDialogOptions(SelectPathDialogMode.Create)
                {
                    Filter = "CSV File|*.csv"
                });

                if (result.WasCanceled)
                {
                    return false;
                }

                var filePath = result.Paths.FirstOrDefault();
                if (string.IsNullOrEmpty(filePath))
                {
                    return false;
                }

                try
                {
                    var bulkEdits = AudioSystem.Entities.OfType<IRemoteableEntity>()
                        .Where(x => x.IsLinkActive)
                        .Select(BulkEditData.FromEntity)
                        .ToList();

                    // InvariantCulture writes decimal values such as the mains limiter with a
                    // period, so they cannot clash with the comma delimiter.
                    var csvConfiguration = new CsvConfiguration(CultureInfo.InvariantCulture)
                    {
                        Delimiter = ","
                    };

                    using (var writer = new StreamWriter(filePath))
                    {
                        // The "sep=," line is a spreadsheet delimiter hint; BulkEditImport
                        // consumes it and takes the delimiter from it.
                        writer.WriteLine("sep=,");
                        // Disposing the CSV writer (leaveOpen false) also closes the StreamWriter;
                        // the outer using then disposes it again, which StreamWriter tolerates.
                        using var csvWriter = new CsvWriter(writer, csvConfiguration, leaveOpen: false);
                        csvWriter.WriteRecords(bulkEdits);
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    ex.LogAsError();
                    m_showMessageBox(string.Format(TextKeyExtensions.GetString(TextKeysArmoniaCommon.CannotExportFileFormat), filePath), TextKeyExtensions.GetString(AudioCommonTextKeys.ExportFailedExclamation), MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

            });

        }

        /// <summary>
        /// Reads rows from a CSV file and applies each one to the matching device, in parallel. A
        /// row is skipped when no remoteable entity has its id, the serial differs or the device is
        /// offline. Every skip or apply error is collected and shown in one box, and the result is
        /// true only when there were none. A file that cannot be read or parsed shows a single
        /// import error.
        /// </summary>
        public void BulkEditImport()
        {
            DoSystemBusyOperation(false, () =>
            {
                var result = m_showSelectPathDialog(new SelectPathDialogOptions(SelectPathDialogMode.Open)
                {
                    Filter = "CSV File|*.csv"
                });

                if (result.WasCanceled)
                {
                    return false;
                }

                var filePath = result.Paths.FirstOrDefault();
                if (string.IsNullOrEmpty(filePath))
                {
                    return false;
                }

                try
                {
                    List<BulkEditData> bulkEdits;
                    var csvConfiguration = new CsvConfiguration(CultureInfo.InvariantCulture)
                    {
                        Delimiter = ","
                    };

                    using (var reader = new StreamReader(filePath))
                    {
                        // A first line "sep=;" sets ";" and is consumed, so parsing starts at the
                        // header. Repeated characters collapse, so "sep=;;" also gives ";", while
                        // "sep=" keeps the comma. Without a sep line, a first line with no comma
                        // turns on delimiter detection, and the reader is rewound so that line is
                        // parsed as the header.
                        var firstLine = reader.ReadLine();
                        if (firstLine?.StartsWith("sep=", StringComparison.OrdinalIgnoreCase) == true)
                        {
                            var separator = firstLine.Split('=').Last();
                            if (separator.Length > 0)
                            {
                                csvConfiguration.Delimiter = string.Join("", separator.Distinct());
                            }
                        }
                        else
                        {
                            if (firstLine?.Split(",").Length == 1)
                            {
                                csvConfiguration.DetectDelimiter = true;
                            }

                            // DiscardBufferedData is needed after moving BaseStream.Position;
                            // otherwise the reader would keep returning text it had already
                            // buffered instead of starting again from the first byte.
                            reader.BaseStream.Position = 0;
                            reader.DiscardBufferedData();
                        }

                        using var csvReader = new CsvReader(reader, csvConfiguration, leaveOpen: false);
                        bulkEdits = csvReader.GetRecords<BulkEditData>().ToList();
                    }

                    // The entity list is built once before the parallel loop, which only reads it.
                    var remoteableEntities = AudioSystem.Entities.OfType<IRemoteableEntity>().ToList();
                    var failingMessages = new ConcurrentBag<string>();

                    // Rows run concurrently, so the collected messages are not in row order.
                    // ConcurrentBag accepts additions from several rows failing at once.
                    Parallel.ForEach(bulkEdits, bulkEditData =>
                    {
                        // Only the first entity with the id is used. The serial check then
                        // confirms it is the same device, and ApplyTo checks both again.
                        var entity = remoteableEntities.FirstOrDefault(x => x.Id == bulkEditData.DeviceId);
                        if (entity == null)
                        {
                            LogManager.WriteError($"Cannot find device with id {bulkEditData.DeviceId}");
                            failingMessages.Add($"Cannot find device with id {bulkEditData.DeviceId}");
                            return; // continue
                        }

                        if (entity.Serial != bulkEditData.DeviceSerial)
                        {
                            LogManager.WriteError($"Device {entity.Id} with serial '{entity.Serial}' does not match the expected serial number '{bulkEditData.DeviceSerial}'");
                            failingMessages.Add($"Device {entity.Id} with serial '{entity.Serial}' does not match the expected serial number '{bulkEditData.DeviceSerial}'");
                            return; // continue
                        }

                        if (!entity.IsLinkActive)
                        {
                            LogManager.WriteError($"Device {entity.Id} with serial '{entity.Serial}' is offline");
                            failingMessages.Add($"Device {entity.Id} with serial '{entity.Serial}' is offline");
                            return; // continue
                        }


                        try
                        {
                            bulkEditData.ApplyTo(entity);
                        }
                        catch (Exception e)
                        {
                            e.LogAsError($"Cannot apply '{entity.GetLogInfos()}'");
                            failingMessages.Add($"Error during device {entity.Id} with serial '{entity.Serial}' apply: {e.Message}");
                            return; // continue
                        }
                    });

                    if (failingMessages.Count > 0)
                    {
                        m_showMessageBox(string.Join(Environment.NewLine, failingMessages), TextKeyExtensions.GetString(AudioCommonTextKeys.ImportFailedExclamation), MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                    return failingMessages.Count == 0;
                }
                catch (Exception ex)
                {
                    ex.LogAsError();
                    m_showMessageBox(string.Format(TextKeyExtensions.GetString(TextKeysArmoniaCommon.CannotImportFileFormat), filePath), TextKeyExtensions.GetString(AudioCommonTextKeys.ImportFailedExclamation), MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
            });
        }

        /// <summary>
        /// Reads the busy flag; when it is set and messages are not suppressed, it shows the busy
        /// warning. Returns true while busy.
        /// </summary>
        public bool CheckSystemIsBusy(bool suppressMessages)
        {
            if (!m_systemIsBusy)
            {
                return false;
            }

            if (!suppressMessages)
            {
                m_showMessageBox(LocalizationManager.GetResource(AudioCommonTextKeys.SystemBusyErrorMessage),
                    LocalizationManager.GetResource(TextKeysArmoniaCommon.SystemBusyErrorTitle),
                    MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            return true;
        }

        public T DoSystemBusyOperation<T>(bool suppressMessages, Func<T> action)
        {
            return DoSystemBusyOperation(suppressMessages, action, null);
        }

        /// <summary>
        /// Saves the current system to ERROR_ followed by the yyyyMMdd_HHmmss timestamp and .paw4,
        /// directly in the auto-save folder rather than a project subfolder, on a task started
        /// through StartNewSingle. It uses AutoSave options, so no message box appears. If another
        /// busy operation is running, the save is skipped without notice.
        /// </summary>
        public void EmergencyStatusExport()
        {
            TaskFactoryExtensions.StartNewSingle(Task.Factory, () =>
            {
                try
                {
                    string pathName = System.IO.Path.Combine(AutoSavesDirectory, $"ERROR_{DateTime.Now:yyyyMMdd_HHmmss}.paw4");

                    SaveAudioSystemStatus(pathName, AdvancedSaveAudioSystemOptions.AutoSave);
                }
                catch (Exception e)
                {
                    e.LogAsError("Error trying to save the status after an unhandled exception");
                }
            });
        }

        /// <summary>
        /// Handles a previous emergency save. The first ERROR_*.paw4 found is renamed to an
        /// AUTOSAVE name, and the user is asked whether to open it, with No as the default. Opening
        /// uses EmergencyStatusRecovery, so the loaded system is marked modified. Any error is only
        /// logged.
        /// </summary>
        public void EmergencyStatusExportRecovery()
        {
            try
            {
                var fileEntries = System.IO.Directory.GetFiles(AutoSavesDirectory, "ERROR_*.paw4");
                if (fileEntries.Length == 0)
                {
                    return;
                }

                var errorPathName = System.IO.Path.Combine(AutoSavesDirectory, fileEntries[0]);
                var autoSaveName = errorPathName.Replace("ERROR", "AUTOSAVE");
                var autoSaveIndex = 0;

                // Finds a free name. ERROR_X.paw4 becomes AUTOSAVE_X.paw4; if that exists,
                // AUTOSAVE_X_(1).paw4, then AUTOSAVE_X_(2).paw4, and so on.
                while (File.Exists(autoSaveName))
                {
                    autoSaveIndex++;
                    autoSaveName = string.Format(errorPathName.Replace("ERROR", "AUTOSAVE").Replace(".paw4", "_({0}).paw4"), autoSaveIndex);
                }

                // Renaming first means the ERROR file is not offered again on the next start,
                // whether or not the user opens it.
                File.Move(errorPathName, autoSaveName);

                var result = m_showMessageBox(
                    LocalizationManager.GetResource(TextKeysArmoniaCommon.CrashDumpFileExistsMessage),
                    LocalizationManager.GetResource(TextKeysArmoniaCommon.OpenFileQuestion),
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question,
                    MessageBoxResult.No);

                if (result == MessageBoxResult.Yes)
                {
                    LoadAudioSystemStatus(autoSaveName, AdvancedLoadAudioSystemOptions.EmergencyStatusRecovery);
                }
            }
            catch (Exception e)
            {
                e.LogAsError("Error trying to recover the status saved after an unhandled exception: ");
            }
        }

        /// <summary>
        /// Exports one or more entities as a preset. A container can only be exported alone. The
        /// tag is "Rack" for a single container, "Entity" for a single other entity and "Entity
        /// List" for several. For example, [rack] gives Rack and [a, b] gives Entity List, while
        /// [rack, a] or [rack, rack] returns false without a message.
        /// </summary>
        public void ExportEntityStatusTree(string path = null, params IEntity[] entities)
        {
            DoSystemBusyOperation(false, () =>
            {
                if (entities == null || entities.Length == 0)
                {
                    return false;
                }

                var containerCount = entities.Count(e => e is IEntityContainer);
                var isList = entities.Length != 1;
                if (containerCount > 1 || (containerCount == 1 && isList))
                {
                    // Containers can only be exported individually
                    return false;
                }

                string tag = isList ? "Entity List" : containerCount == 1 ? "Rack" : "Entity";
                if (!m_fileTypeManager.CanExport(tag))
                {
                    return false;
                }

                if (string.IsNullOrEmpty(path))
                {
                    var dialogFilter = m_fileTypeManager.GetDialogFilter(tag, FileDialogType.Export);
                    var result = m_showSelectPathDialog(new SelectPathDialogOptions(SelectPathDialogMode.Create)
                    {
                        Filter = dialogFilter
                    });

                    if (result.WasCanceled)
                    {
                        return false;
                    }

                    path = result.Paths.First();
                }

                m_showStatusMessage(LogMessageType.Information, TextKeysArmoniaCommon.SavingFileFormat.LocalizationSource, TextKeysArmoniaCommon.SavingFileFormat.Key, path);
                var exportResult = (bool?)false;

                try
                {
                    m_showStatusMessage(LogMessageType.Information, TextKeysArmoniaCommon.SavedFileFormat.LocalizationSource, TextKeysArmoniaCommon.SavedFileFormat.Key, path);
                    List<AudioSystemStatusEntity> statusList = new List<AudioSystemStatusEntity>();
                    // Null entries are skipped. If that leaves one status, it is exported as a
                    // single object even under the Entity List tag; if it leaves none,
                    // exportResult stays false and the failure box appears.
                    foreach (var entity in entities)
                    {
                        if (entity != null)
                        {
                            statusList.Add(entity.GetStatusTree(true, StatusOperation.SetProperties));
                        }
                    }
                    if (statusList.Count > 0)
                    {
                        exportResult = statusList.Count == 1 ? m_fileTypeManager.TryExport(tag, path, statusList.First()) : m_fileTypeManager.TryExport(tag, path, (IEnumerable<AudioSystemStatusEntity>)statusList);
                    }
                }
                catch (Exception e)
                {
                    exportResult = false;
                    LogManager.Write(LogMessageType.Error, "Could not export entity preset file ({0}){1}", path, Environment.NewLine + e);
                }
                finally
                {
                    if (exportResult == true)
                    {
                        LogManager.Write(LogMessageType.Information, "Successfully exported entity preset file ({0})", path);
                        m_showStatusMessage(LogMessageType.Information, TextKeysArmoniaCommon.SavedFileFormat.LocalizationSource, TextKeysArmoniaCommon.SavedFileFormat.Key, path);
                    }
                    else
                    {
                        LogManager.Write(LogMessageType.Error, "Unsuccessfully exported entity preset file ({0})", path);

                        m_showStatusMessage(LogMessageType.Error, TextKeysArmoniaCommon.SaveFileFailedFormat.LocalizationSource, TextKeysArmoniaCommon.SaveFileFailedFormat.Key, path);

                        m_showMessageBox(string.Format(LocalizationManager.GetResource(TextKeysArmoniaCommon.CannotExportFileFormat), path),
                            LocalizationManager.GetResource(AudioCommonTextKeys.ExportFailedExclamation),
                            MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }

                // Returns true once an export was attempted; the outcome is reported only through
                // the log, status bar and message box.
                return true;
            });
        }

        public void ExportStatusTree(string tag, IComponentContainer source)
        {
            ExportStatusTree(tag, null, source);
        }

        /// <summary>
        /// Exports a component container's status tree under a tag given by the caller, asking for
        /// a path when none is given.
        /// </summary>
        public void ExportStatusTree(string tag, string path, IComponentContainer source)
        {
            DoSystemBusyOperation(false, () =>
            {
                if (!m_fileTypeManager.CanExport(tag))
                {
                    return false;
                }

                if (string.IsNullOrEmpty(path))
                {
                    var dialogFilter = m_fileTypeManager.GetDialogFilter(tag, FileDialogType.Export);
                    var result = m_showSelectPathDialog(new SelectPathDialogOptions(SelectPathDialogMode.Create)
                    {
                        Filter = dialogFilter
                    });

                    if (result.WasCanceled)
                    {
                        return false;
                    }

                    path = result.Paths.First();
                }

                var exportResult = (bool?)false;

                try
                {
                    m_showStatusMessage(LogMessageType.Information, TextKeysArmoniaCommon.SavedFileFormat.LocalizationSource, TextKeysArmoniaCommon.SavedFileFormat.Key, path);
                    // Channel, equalizer and speaker tags are captured as Actions rather than
                    // SetProperties. ImportStatusTree uses the same prefix test, so the two lists
                    // must stay identical.
                    var actionsCategory = tag.StartsWith("Channel") ||
                                          tag.StartsWith("Output Equalizer") ||
                                          tag.StartsWith("Input Equalizer") ||
                                          tag.StartsWith("Speaker");

                    var statusTree = source.GetStatusTree(
                        includeStatusProperties: false,
                        containerName: source.ContainerName,
                        statusOperation: actionsCategory ? StatusOperation.Actions : StatusOperation.SetProperties);
                    exportResult = m_fileTypeManager.TryExport(tag, path, statusTree);
                }
                catch (Exception e)
                {
                    exportResult = false;
                    m_showStatusMessage(LogMessageType.Error, TextKeysArmoniaCommon.SaveFileFailedFormat.LocalizationSource, TextKeysArmoniaCommon.SaveFileFailedFormat.Key, path);
                    LogManager.Write(LogMessageType.Error, "Could not export status file ({0}){1}",
                        path, Environment.NewLine + e);
                }
                finally
                {
                    if (exportResult == true)
                    {
                        LogManager.Write(LogMessageType.Information, "Successfully exported status file ({0})", path);
                        m_showStatusMessage(LogMessageType.Information, TextKeysArmoniaCommon.SavedFileFormat.LocalizationSource, TextKeysArmoniaCommon.SavedFileFormat.Key, path);
                    }
                    else
                    {
                        LogManager.Write(LogMessageType.Information, "Unsuccessfully exported status file ({0})", path);
                        m_showStatusMessage(LogMessageType.Error, TextKeysArmoniaCommon.SaveFileFailedFormat.LocalizationSource, TextKeysArmoniaCommon.SaveFileFailedFormat.Key, path);
                        m_showMessageBox(string.Format(LocalizationManager.GetResource(TextKeysArmoniaCommon.CannotExportFileFormat), path),
                            LocalizationManager.GetResource(AudioCommonTextKeys.ExportFailedExclamation),
                            MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                return true;
            });
        }

        /// <summary>
        /// Imports one or more entity-list files and adds every entity in them to the system. Each
        /// file and each entity is handled and reported separately, so a failure in one does not
        /// stop the others. Returns true once files were attempted.
        /// </summary>
        public void ImportEntityListStatusTree(params string[] paths)
        {
            DoSystemBusyOperation(false, () =>
            {
                if (!m_fileTypeManager.CanImport("Entity List"))
                {
                    return false;
                }

                if (paths == null || paths.Length == 0)
                {
                    var dialogFilter = m_fileTypeManager.GetDialogFilter("Entity List", FileDialogType.Import);
                    var result = m_showSelectPathDialog(new SelectPathDialogOptions(SelectPathDialogMode.OpenMultiple)
                    {
                        Filter = dialogFilter
                    });

                    if (result.WasCanceled)
                    {
                        return false;
                    }

                    paths = result.Paths.ToArray();
                }

                if (paths.Length == 0) { return false; }

                foreach (var path in paths)
                {
                    bool? importResult = false;
                    IEnumerable<AudioSystemStatusEntity> entitiesStatus = null;

                    try
                    {
                        m_showStatusMessage(LogMessageType.Information, TextKeysArmoniaCommon.LoadingFileFormat.LocalizationSource, TextKeysArmoniaCommon.LoadingFileFormat.Key, path);
                        importResult = m_fileTypeManager.TryImport("Entity List", path, out entitiesStatus);

                    }
                    catch (Exception e)
                    {
                        importResult = false;
                        LogManager.Write(LogMessageType.Error, "Unexpected exception while importing entity preset file ({0}){1}", path, Environment.NewLine + e);
                    }
                    finally
                    {
                        if (importResult == true)
                        {
                            LogManager.Write(LogMessageType.Information, "Successfully imported entity preset list file ({0})", path);
                            foreach (var entityStatus in entitiesStatus)
                            {
                                // Non-rack entities get a fresh id, so importing the same file
                                // twice creates distinct entities. Models whose id contains "Rack"
                                // (case-sensitive) keep their stored id.
                                if (!entityStatus.ModelId.Contains("Rack"))
                                {
                                    entityStatus.Id = Guid.NewGuid().ToString();
                                }

                                try
                                {
                                    // A false return from AddEntity and an exception both show the
                                    // import error naming the file, once for each failing entity.
                                    if (!AudioSystem.AddEntity(entityStatus, StatusOperation.SetProperties))
                                    {
                                        LogManager.Write(LogMessageType.Information, "Unsuccessfully imported entity preset file ({0})", path);
                                        m_showStatusMessage(LogMessageType.Error, TextKeysArmoniaCommon.LoadFileFailedFormat.LocalizationSource, TextKeysArmoniaCommon.LoadFileFailedFormat.Key, path);
                                        m_showMessageBox(string.Format(LocalizationManager.GetResource(TextKeysArmoniaCommon.CannotImportFileFormat), path),
                                            LocalizationManager.GetResource(AudioCommonTextKeys.ImportFailedExclamation),
                                            MessageBoxButton.OK, MessageBoxImage.Error);
                                    }
                                    else
                                    {
                                        m_showStatusMessage(LogMessageType.Information, TextKeysArmoniaCommon.LoadedFileFormat.LocalizationSource, TextKeysArmoniaCommon.LoadedFileFormat.Key, path);
                                    }
                                }
                                catch (Exception e)
                                {
                                    LogManager.Write(LogMessageType.Information, "Partially imported entity preset file ({0}) [exception: {1}]", path, e.Message + "\r\n\t" + e.StackTrace.Replace("\r\n", "\r\n\t"));
                                    m_showStatusMessage(LogMessageType.Error, TextKeysArmoniaCommon.LoadFileFailedFormat.LocalizationSource, TextKeysArmoniaCommon.LoadFileFailedFormat.Key, path);
                                    m_showMessageBox(string.Format(LocalizationManager.GetResource(TextKeysArmoniaCommon.CannotImportFileFormat), path),
                                        LocalizationManager.GetResource(AudioCommonTextKeys.ImportFailedExclamation),
                                        MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                            }
                        }
                        else
                        {
                            LogManager.Write(LogMessageType.Information, "Unsuccessfully imported entity preset file ({0})", path);
                            m_showStatusMessage(LogMessageType.Error, TextKeysArmoniaCommon.LoadFileFailedFormat.LocalizationSource, TextKeysArmoniaCommon.LoadFileFailedFormat.Key, path);
                            m_showMessageBox(string.Format(LocalizationManager.GetResource(TextKeysArmoniaCommon.CannotImportFileFormat), path),
                                LocalizationManager.GetResource(AudioCommonTextKeys.ImportFailedExclamation),
                                MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
                return true;
            });
        }

        public void ImportEntityStatusTree(IEntity target)
        {
            ImportEntityStatusTree(null, target);
        }

        /// <summary>
        /// Imports a single entity or rack preset. With a target, after confirmation and
        /// IsValidTarget, the preset is first applied to a scratch entity of the target's model and
        /// read back, so target only receives a status the model accepted. The target's group
        /// assignments are removed before applying. Without a target, the preset is added to the
        /// system as a new entity with a fresh id.
        /// </summary>
        public void ImportEntityStatusTree(string path, IEntity target)
        {
            DoSystemBusyOperation(false, () =>
            {
                // A null target is not a container, so it imports with the Entity tag.
                string tag = target is IEntityContainer ? "Rack" : "Entity";
                if (!m_fileTypeManager.CanImport(tag))
                {
                    return false;
                }

                if (string.IsNullOrEmpty(path))
                {
                    var dialogFilter = m_fileTypeManager.GetDialogFilter(tag, FileDialogType.Import);
                    var result = m_showSelectPathDialog(new SelectPathDialogOptions(SelectPathDialogMode.Open)
                    {
                        Filter = dialogFilter
                    });

                    if (result.WasCanceled)
                    {
                        return false;
                    }

                    path = result.Paths.First();
                }

                if (!File.Exists(path)) { return false; }

                var importResult = (bool?)false;
                AudioSystemStatusEntity status = null;

                try
                {
                    m_showStatusMessage(LogMessageType.Information, TextKeysArmoniaCommon.LoadingFileFormat.LocalizationSource, TextKeysArmoniaCommon.LoadingFileFormat.Key, path);
                    importResult = m_fileTypeManager.TryImport(tag, path, out status);

                }
                catch (Exception e)
                {
                    importResult = false;
                    LogManager.Write(LogMessageType.Error, "Unexpected exception while importing entity preset file ({0}){1}", path, Environment.NewLine + e);
                }
                finally
                {
                    if (importResult == true)
                    {
                        LogManager.Write(LogMessageType.Information, "Successfully imported entity preset file ({0})", path);
                        if (target != null)
                        {
                            // The override question comes after the file was imported
                            // successfully. Declining leaves target untouched and shows nothing
                            // further.
                            if (m_showMessageBox(LocalizationManager.GetResource(AudioCommonTextKeys.ConfirmOverrideSettings),
                                LocalizationManager.GetResource(AudioCommonTextKeys.OverrideSettingsQuestion),
                                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.Yes)
                            {
                                if (target.IsValidTarget(status))
                                {
                                    var newT = target.Model.CreateEntity(Guid.NewGuid());
                                    // Applying the preset to the scratch entity first checks and
                                    // normalizes the stored status; the status read back from that
                                    // entity is what reaches target.
                                    var newSetStatus = newT.SetStatusTree(status, includeStatusProperties: false, setOnLocalHost: true, statusOperation: StatusOperation.SetProperties);
                                    if (newSetStatus)
                                    {
                                        var finalStatus = newT.GetStatusTree(includeStatusProperties: false, statusOperation: StatusOperation.SetProperties);
                                        removeAssignedGroups(target as IGroupableEntity);
                                        if (target.SetStatusTree(finalStatus, includeStatusProperties: false, setOnLocalHost: true, statusOperation: StatusOperation.SetProperties))
                                        {
                                            m_showStatusMessage(LogMessageType.Information, TextKeysArmoniaCommon.LoadedFileFormat.LocalizationSource, TextKeysArmoniaCommon.LoadedFileFormat.Key, path);
                                        }
                                        else
                                        {
                                            m_showStatusMessage(LogMessageType.Error, TextKeysArmoniaCommon.LoadFileFailedFormat.LocalizationSource, TextKeysArmoniaCommon.LoadFileFailedFormat.Key, path);
                                            m_showMessageBox(string.Format(LocalizationManager.GetResource(TextKeysArmoniaCommon.CannotImportFileFormat), path),
                                                LocalizationManager.GetResource(AudioCommonTextKeys.ImportFailedExclamation),
                                                MessageBoxButton.OK, MessageBoxImage.Error);
                                        }
                                    }
                                    else
                                    {
                                        m_showStatusMessage(LogMessageType.Error, TextKeysArmoniaCommon.LoadFileFailedFormat.LocalizationSource, TextKeysArmoniaCommon.LoadFileFailedFormat.Key, path);
                                        m_showMessageBox(string.Format(LocalizationManager.GetResource(TextKeysArmoniaCommon.CannotImportFileFormat), path),
                                            LocalizationManager.GetResource(AudioCommonTextKeys.ImportFailedExclamation),
                                            MessageBoxButton.OK, MessageBoxImage.Error);
                                    }
                                    newT.DisposeIfPossible();
                                }
                                else
                                {
                                    m_showStatusMessage(LogMessageType.Error, TextKeysArmoniaCommon.LoadFileFailedFormat.LocalizationSource, TextKeysArmoniaCommon.LoadFileFailedFormat.Key, path);
                                    m_showMessageBox(string.Format(LocalizationManager.GetResource(TextKeysArmoniaCommon.CannotImportFileFormat), path),
                                        LocalizationManager.GetResource(AudioCommonTextKeys.ImportFailedExclamation),
                                        MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                            }
                        }
                        else
                        {
                            // A fresh id keeps the added entity from sharing the id stored in the
                            // preset file.
                            status.Id = Guid.NewGuid().ToString();
                            AudioSystem.AddEntity(status, StatusOperation.SetProperties);
                            m_showStatusMessage(LogMessageType.Information, TextKeysArmoniaCommon.LoadedFileFormat.LocalizationSource, TextKeysArmoniaCommon.LoadedFileFormat.Key, path);
                        }
                    }
                    else
                    {
                        LogManager.Write(LogMessageType.Information, "Unsuccessfully imported entity preset file ({0})", path);
                        m_showStatusMessage(LogMessageType.Error, TextKeysArmoniaCommon.LoadFileFailedFormat.LocalizationSource, TextKeysArmoniaCommon.LoadFileFailedFormat.Key, path);
                        m_showMessageBox(string.Format(LocalizationManager.GetResource(TextKeysArmoniaCommon.CannotImportFileFormat), path),
                            LocalizationManager.GetResource(AudioCommonTextKeys.ImportFailedExclamation),
                            MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }

                return true;
            });
        }

        public void ImportStatusTree(string tag, IComponentContainer target)
        {
            ImportStatusTree(tag, null, target);
        }

        /// <summary>
        /// Imports a component preset into target, asking for a path and then for confirmation
        /// before reading the file. A target implementing ISupportCustomImport gets the first
        /// attempt. If it handles the file, the status tree step is skipped; if it reports a failed
        /// conversion, its own message is shown; otherwise the file type manager imports the file.
        /// Returns false for the early exits and a failed custom conversion, and true otherwise.
        /// </summary>
        public void ImportStatusTree(string tag, string path, IComponentContainer target)
        {
            DoSystemBusyOperation(false, () =>
            {
                if (!m_fileTypeManager.CanImport(tag))
                {
                    return false;
                }

                if (target == null)
                {
                    return false;
                }

                if (string.IsNullOrEmpty(path))
                {
                    // The filter is the tag's filter, followed by the custom filter if there is
                    // one, joined with "|"; a null custom filter is written as empty text.
                    var dialogFilters = new List<string> { m_fileTypeManager.GetDialogFilter(tag, FileDialogType.Import) };

                    if (target is ISupportCustomImport customImportSupport)
                    {
                        dialogFilters.Add(customImportSupport.CustomImportDialogFilter);
                    }

                    var result = m_showSelectPathDialog(new SelectPathDialogOptions(SelectPathDialogMode.Open)
                    {
                        Filter = dialogFilters.ToSequenceString(string.Empty, string.Empty, "|", q => q ?? string.Empty)
                    });

                    if (result.WasCanceled)
                    {
                        return false;
                    }

                    path = result.Paths.First();
                }

                if (!File.Exists(path)) { return false; }

                // Here the confirmation comes before the file is read, unlike
                // ImportEntityStatusTree, which asks after importing.
                if (m_showMessageBox(LocalizationManager.GetResource(AudioCommonTextKeys.ConfirmOverrideSettings),
                    LocalizationManager.GetResource(AudioCommonTextKeys.OverrideSettingsQuestion),
                    MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) != MessageBoxResult.Yes)
                {
                    return false;
                }

                var importResult = (bool?)false;
                AudioSystemStatusEntity status = null;

                var customImportHandled = false;
                var customConversionFailed = false;
                var customConversionMessage = string.Empty;

                try
                {
                    m_showStatusMessage(LogMessageType.Information, TextKeysArmoniaCommon.LoadedFileFormat.LocalizationSource, TextKeysArmoniaCommon.LoadedFileFormat.Key, path);

                    if (target is ISupportCustomImport customImport)
                    {
                        customImportHandled = customImport.CustomImport(path, out customConversionFailed, out customConversionMessage);

                        importResult = customImportHandled;

                        // Returning here still runs the finally block. importResult is false, so
                        // the else branch logs and updates the status bar, and
                        // customConversionFailed stops it from adding the generic box to the one
                        // just shown.
                        if (!customImportHandled && customConversionFailed)
                        {
                            m_showMessageBox(customConversionMessage,
                            LocalizationManager.GetResource(AudioCommonTextKeys.ImportFailedExclamation),
                            MessageBoxButton.OK, MessageBoxImage.Error);

                            return false;
                        }
                    }

                    if (!customImportHandled)
                    {
                        importResult = m_fileTypeManager.TryImport(tag, path, out status);
                    }
                }
                catch (Exception e)
                {
                    // importResult keeps its last value; an exception from either import step
                    // leaves it false, so the failure branch runs.
                    LogManager.Write(LogMessageType.Error, "Could not import status file ({0}) [{1}]{2}", path, tag, Environment.NewLine + e);
                }
                finally
                {
                    if (importResult == true)
                    {
                        LogManager.Write(LogMessageType.Information, "Successfully imported status file ({0}) [{1}]", path, tag);
                        try
                        {
                            var actionsCategory = tag.StartsWith("Channel") ||
                                                  tag.StartsWith("Output Equalizer") ||
                                                  tag.StartsWith("Input Equalizer") ||
                                                  tag.StartsWith("Speaker");

                            // A custom import counts as applied without calling SetStatusTree. A
                            // status that fails IsValidTarget is not applied and gets the generic
                            // import error.
                            bool validSettingsImport = customImportHandled || target.IsValidTarget(status, isActiveStateAware: true);
                            if (customImportHandled || (validSettingsImport && target.SetStatusTree(status, includeStatusProperties: false,
                                statusOperation: actionsCategory ? StatusOperation.Actions : StatusOperation.SetProperties)))
                            {
                                m_showStatusMessage(LogMessageType.Information, TextKeysArmoniaCommon.LoadedFileFormat.LocalizationSource, TextKeysArmoniaCommon.LoadedFileFormat.Key, path);
                            }
                            else
                            {
                                m_showMessageBox(string.Format(LocalizationManager.GetResource(TextKeysArmoniaCommon.CannotImportFileFormat), path),
                                    LocalizationManager.GetResource(AudioCommonTextKeys.ImportFailedExclamation),
                                    MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                        catch (HybridFirMissingException)
                        {
                            // A preset that needs hybrid FIR support on a device without it gets
                            // its own message instead of the generic import error.
                            LogManager.Write(LogMessageType.Error, "Could not import status file ({0}) [{1}]: Hybrid fir not supported for the destination device", path, tag);
                            m_showMessageBox(string.Format(LocalizationManager.GetResource(TextKeysArmoniaCommon.HybridFIRMissing), path),
                                LocalizationManager.GetResource(AudioCommonTextKeys.ImportFailedExclamation),
                                MessageBoxButton.OK, MessageBoxImage.Error);
                            m_showStatusMessage(LogMessageType.Error, TextKeysArmoniaCommon.LoadFileFailedFormat.LocalizationSource, TextKeysArmoniaCommon.LoadFileFailedFormat.Key, path);
                        }
                        catch (Exception ex)
                        {
                            LogManager.Write(LogMessageType.Information, "Error setting the status tree ({0}) [{1}] [exception: {2}]", path, tag, ex.Message + "\r\n\t" + ex.StackTrace?.Replace("\r\n", "\r\n\t"));
                            m_showStatusMessage(LogMessageType.Error, TextKeysArmoniaCommon.LoadFileFailedFormat.LocalizationSource, TextKeysArmoniaCommon.LoadFileFailedFormat.Key, path);
                            m_showMessageBox(string.Format(LocalizationManager.GetResource(TextKeysArmoniaCommon.CannotImportFileFormat), path),
                                LocalizationManager.GetResource(AudioCommonTextKeys.ImportFailedExclamation),
                                MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else
                    {
                        LogManager.Write(LogMessageType.Information, "Unsuccessfully imported status file ({0}) [{1}]", path, tag);
                        m_showStatusMessage(LogMessageType.Error, TextKeysArmoniaCommon.LoadFileFailedFormat.LocalizationSource, TextKeysArmoniaCommon.LoadFileFailedFormat.Key, path);

                        if (!customConversionFailed)
                        {
                            m_showMessageBox(string.Format(LocalizationManager.GetResource(TextKeysArmoniaCommon.CannotImportFileFormat), path),
                                LocalizationManager.GetResource(AudioCommonTextKeys.ImportFailedExclamation),
                                MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }

                return true;
            });
        }

        /// <summary>
        /// Loads a cloud project on the application's async busy path and inside
        /// DoSystemBusyOperation. Download errors, missing projects and lost connections each get
        /// their own message. An empty project resets the system and fills the project info from
        /// the cloud record; otherwise the downloaded file is loaded and the cloud metadata applied
        /// afterwards. OnLoadCompleted receives the outcome.
        /// </summary>
        public void LoadAudioSystemFromCloud(Guid projectId, Guid? versionId = null, LoadAudioSystemOptions options = null)
        {

            IoC.Get<IApplicationBusyManager>().DoAsyncBusyOperation(() =>
            {

                // Unlike LoadAudioSystemStatus, this always wraps the options in a new
                // AdvancedLoadAudioSystemOptions, whose constructor leaves LoadFromRecovery false.
                var advancedOptions = options == null
                    ? AdvancedLoadAudioSystemOptions.Default
                    : new AdvancedLoadAudioSystemOptions(options);

                DoSystemBusyOperation(false, () =>
                {
                    // The loading status is shown only while the download runs, and it is cleared
                    // in finally even if GetProjectFile throws.
                    IoC.Get<ShowLocalizedSaveStatusMessage>()(true, true, 0, TextKeysArmoniaCommon.LoadingElement.LocalizationSource, TextKeysArmoniaCommon.LoadingElement.Key, "Cloud");

                    CloudProjectsManager.GetProjectFileData res;
                    try
                    {
                        res = GarsalinSDK.Audio.Projects.Cloud.CloudProjectsManager.Istance.GetProjectFile(projectId, versionId).SafeGetResult();
                    }
                    finally
                    {
                        IoC.Get<ShowLocalizedSaveStatusMessage>()(false, false, 100, TextKeysArmoniaCommon.EmptyText.LocalizationSource, TextKeysArmoniaCommon.EmptyText.Key);
                    }

                    if (res == null || res.OperationResult == CloudProjectsManager.GetProjectFileResult.Error)
                    {
                        LogManager.WriteError($"Can't get project file for cloud project {projectId} v({versionId}) [Error]");
                        showLoadFailedMsgBox((res?.ProjectInfo?.Name ?? projectId.ToString()));
                        return false;
                    }

                    if (res.OperationResult == CloudProjectsManager.GetProjectFileResult.NotFound)
                    {
                        LogManager.WriteError($"Can't get project file for cloud project {projectId} v({versionId}) [NotFound]");
                        // NotFound and NoConnection take the project name from the cloud folder
                        // tree rather than from res.
                        showLoadFailedNotFoundMsgBox(CloudProjectsManager.Istance.RootFolder.Find(projectId).Name);
                        return false;
                    }

                    if (res.OperationResult == CloudProjectsManager.GetProjectFileResult.NoConnection)
                    {
                        LogManager.WriteError($"Can't get project file for cloud project {projectId} v({versionId}) [NoConnection]");
                        showLoadFailedNoConnectionMsgBox(CloudProjectsManager.Istance.RootFolder.Find(projectId).Name);
                        return false;
                    }

                    // An empty project has no file to load. The system is reset without the
                    // new-system confirmation, though a modified system still asks whether to save
                    // first. It is then set to offline and given the cloud project's id with a new
                    // version id.
                    if (res.OperationResult == CloudProjectsManager.GetProjectFileResult.EmptyProject)
                    {
                        LogManager.WriteTrace($"No versions found for the project, resetting the system {projectId} v({versionId})");

                        if (!ResetAudioSystemCore(false))
                        {
                            LogManager.WriteError("Cloud not reset the system");
                            showLoadFailedMsgBox((res.ProjectInfo)?.Name ?? projectId.ToString());
                            return false;
                        }

                        IoC.Get<IProvideProjectMode>().ProjectMode = res.ProjectInfo.IsInstallationMode
                            ? ProjectMode.Installation
                            : ProjectMode.Default;

                        LogManager.WriteInformation($"Ensuring that the system is offline after reset due to empty cloud project");
                        // The returned task is not waited on here, unlike the SafeGetResult calls
                        // in LoadAudioSystem and ResetAudioSystemCore.
                        IoC.Get<IProvideSystemMode>().TrySetSystemMode(SystemMode.Offline);


                        SetProjectId(((BaseItem)res.ProjectInfo).ID);
                        SetProjectVersionId(Guid.NewGuid());

                        if (res.ProjectInfo != null)
                        {
                            ProjectCompany = res.ProjectInfo.Company;
                            ProjectLocation = res.ProjectInfo.Location;
                            ProjectLatLon = res.ProjectInfo.LatLon;
                            ProjectName = ((BaseItem)res.ProjectInfo).Name;
                            ProjectNotes = res.ProjectInfo.Notes;
                            ContactCompany = res.ProjectInfo.ContactCompany;
                            ContactEmail = res.ProjectInfo.ContactEmail;
                            ContactName = res.ProjectInfo.ContactName;
                            ContactPhone = res.ProjectInfo.ContactPhone;
                        }

                        ProjectFolderId = res.ParentFolderId;
                        IsCloudProject = true;
                        LastModifiedDateTime = ((BaseItem)res.ProjectInfo).LastModifiedDateTime;
                        LogManager.WriteInformation($"Cloud project {projectId} v(NewVersion) loaded!");
                        return true;
                    }

                    if (string.IsNullOrWhiteSpace(res.FilePath))
                    {
                        LogManager.WriteError($"Can't find project file for cloud project {projectId} v({versionId})");
                        showLoadFailedMsgBox((res.ProjectInfo)?.Name ?? projectId.ToString());
                        return false;
                    }

                    // Copies the cloud project info when AudioSystemLoaded fires. That happens
                    // after LoadAudioSystem has run ClearInfo and applied the file, so these
                    // values win over both.
                    void projectInfoHandler(object o, EventArgs eventArgs)
                    {
                        if (res.ProjectInfo == null)
                        {
                            return;
                        }

                        this.ProjectCompany = res.ProjectInfo.Company;
                        this.ProjectLocation = res.ProjectInfo.Location;
                        this.ProjectLatLon = res.ProjectInfo.LatLon;
                        this.ProjectName = res.ProjectInfo.Name;
                        this.ProjectNotes = res.ProjectInfo.Notes;
                        this.ContactCompany = res.ProjectInfo.ContactCompany;
                        this.ContactEmail = res.ProjectInfo.ContactEmail;
                        this.ContactName = res.ProjectInfo.ContactName;
                        this.ContactPhone = res.ProjectInfo.ContactPhone;
                    }

                    // Removing before adding keeps a single subscription, and the handler is
                    // removed again whichever way the load ends.
                    AudioSystemLoaded -= projectInfoHandler;
                    AudioSystemLoaded += projectInfoHandler;

                    if (!LoadAudioSystem(res.FilePath, advancedOptions))
                    {
                        AudioSystemLoaded -= projectInfoHandler;
                        LogManager.WriteError($"Load failed for cloud project {projectId} v({versionId})");
                        return false;
                    }

                    AudioSystemLoaded -= projectInfoHandler;
                    ProjectFolderId = res.ParentFolderId;
                    IsCloudProject = true;
                    // The cloud flag, folder and timestamp are set only after a successful load.
                    // The timestamp comes from the loaded version, not from the project record
                    // used for empty projects.
                    LastModifiedDateTime = res.CurrentVersion.LastModifiedDateTime;
                    LogManager.WriteInformation($"Cloud project {projectId} v({versionId}) loaded!");

                    return true;
                },
                advancedOptions.OnLoadCompleted);
            });
        }




        /// <summary>
        /// Options already of the advanced type are used as they are, which keeps LoadFromRecovery.
        /// For example, EmergencyStatusExportRecovery passes EmergencyStatusRecovery, and the
        /// loaded system is marked modified. Other options are wrapped, and null uses Default.
        /// </summary>
        public void LoadAudioSystemStatus(string path = null, LoadAudioSystemOptions options = null)
        {
            var advancedOptions = options == null
                ? AdvancedLoadAudioSystemOptions.Default
                : options as AdvancedLoadAudioSystemOptions ?? new AdvancedLoadAudioSystemOptions(options);

            IoC.Get<IApplicationBusyManager>().DoAsyncBusyOperation(() =>
            {
                DoSystemBusyOperation(false, () =>
                {
                    return LoadAudioSystem(path, advancedOptions);
                },
                advancedOptions.OnLoadCompleted);
            });
        }

        /// <summary>
        /// Synchronous reset under the busy flag. Returns false when the system is busy, the user
        /// cancels or the reset fails.
        /// </summary>
        public bool ResetAudioSystem(bool prompt)
        {
            return this.DoSystemBusyOperation(false, () =>
            {
                return ResetAudioSystemCore(prompt);
            });
        }


        /// <summary>
        /// Asks the save-before-change question, then optionally confirms a new system (default
        /// No), then raises AudioSystemResetting. It goes offline if deployed and clears the info,
        /// path, system and user-created flows and devices. Finally it resets the timer and marks
        /// the project clean. A failure raises AudioSystemResetFailed and returns false; the
        /// progress status is cleared either way.
        /// </summary>
        private bool ResetAudioSystemCore(bool prompt)
        {
            if (!manageAudioSystemTransition())
            {
                return false;
            }

            if (prompt && m_showMessageBox(LocalizationManager.GetResource(TextKeysArmoniaCommon.ConfirmNewSystem),
                LocalizationManager.GetResource(TextKeysArmoniaCommon.CreateNewSystemQuestion),
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) != MessageBoxResult.Yes)
            {
                return false;
            }

            AudioSystemResetting?.Invoke(this, EventArgs.Empty);
            IoC.Get<ShowLocalizedSaveStatusMessage>()(true, true, 0, TextKeysArmoniaCommon.ClearingSystem.LocalizationSource, TextKeysArmoniaCommon.ClearingSystem.Key);

            try
            {
                // In case we are reset and we are deployed we need to stop (to avoid to do unrecoverable errors or corrupt the system)
                if (IoC.Get<IProvideSystemMode>().SystemMode == SystemMode.Deployed)
                {
                    LogManager.WriteInformation($"We are resetting the audio system but the system mode is deployed so we need to go offline");
                    GarsalinSDK.Extensions.TaskExtensions.SafeGetResult(async () => await IoC.Get<IProvideSystemMode>().TrySetSystemMode(SystemMode.Offline));
                }

                ClearInfo();
                setCurrentPath(string.Empty);
                AudioSystem.Reset();
                GarsalinSDK.Wrapper.Audinate.DanteApiManager.Instance.ClearAllUserCreatedFlowsAndDevices();
                ResetAutoSaveTimer();

                m_showStatusMessage(LogMessageType.Information, AudioCommonTextKeys.Ready.LocalizationSource, AudioCommonTextKeys.Ready.Key);
                LogManager.Write(LogMessageType.Information, "New system created");
                // The reset system starts clean, unlike a template or recovery load.
                IoC.Get<IModificationManager>().SetIsModified(false);
                IoC.Get<IDesynchHandler>().DesynchAction = DesynchHandlingMode.ShowWarning;

                AudioSystemReset?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception e)
            {
                LogManager.WriteError(e.GetLogMessage());
                AudioSystemResetFailed?.Invoke(this, EventArgs.Empty);
                return false;
            }
            finally
            {
                IoC.Get<ShowLocalizedSaveStatusMessage>()(false, false, 100, TextKeysArmoniaCommon.EmptyText.LocalizationSource, TextKeysArmoniaCommon.EmptyText.Key);
            }

            return true;
        }

        /// <summary>
        /// Runs ResetAudioSystem on the application's async busy path; its result is discarded.
        /// </summary>
        public void ResetAudioSystemAsync(bool prompt = false)
        {
            IoC.Get<IApplicationBusyManager>().DoAsyncBusyOperation(() =>
            {
                ResetAudioSystem(prompt);
            });
        }

        /// <summary>
        /// The interval is AutoSavesDelay in minutes. A delay of 0 gives TimeSpan.Zero, which
        /// SetAutoSaveTimer turns into a disabled timer.
        /// </summary>
        public void ResetAutoSaveTimer()
        {
            SetAutoSaveTimer(TimeSpan.FromMinutes(((IAutoSaveHost)m_host).AutoSavesDelay));
        }

        /// <summary>
        /// With setBusy, the reset runs inside DoSystemBusyOperation and is skipped with a busy
        /// warning if another operation is running. Without it, the reset runs directly.
        /// </summary>
        public void ResetEntityStatusTree(IEntity target, bool setBusy, bool skipMessages)
        {
            if (setBusy)
            {
                DoSystemBusyOperation(false, () => internalResetEntityStatusTree(target, skipMessages));
            }
            else
            {
                internalResetEntityStatusTree(target, skipMessages);
            }
        }

        /// <summary>
        /// Public options are always wrapped, so IsAutoSave and IsTemplate, which only
        /// AdvancedSaveAudioSystemOptions itself can set, are false for outside callers.
        /// </summary>
        public bool SaveAudioSystemStatus(string path = null, SaveAudioSystemOptions options = null)
        {
            var advancedOptions = options == null
                ? AdvancedSaveAudioSystemOptions.Default
                : new AdvancedSaveAudioSystemOptions(options);

            return SaveAudioSystemStatus(path, advancedOptions);
        }

        /// <summary>
        /// Asks for a template name, rejecting one that already exists as a .pawtpl2 file in
        /// TemplatesDirectory, then saves with Template options: forced local, with CurrentPath and
        /// the modified state left as they were. A null or blank name returns false.
        /// </summary>
        public bool SaveAudioSystemStatusAsTemplate()
        {
            var templateName = IoC.Get<IWindowManagerEx>().ShowPromptBox(
                TextKeyExtensions.GetString(TextKeysArmoniaCommon.TypeTemplateName),
                null,
                new PromptBoxOptions(false, false, null, async (value) =>
                {
                    // The validator contains no await; it checks for the file and returns its
                    // verdict at once.
                    if (!System.IO.File.Exists(System.IO.Path.Combine(m_host.TemplatesDirectory, value + ".pawtpl2")))
                    {
                        return (PromptBoxValidation.Valid, null);
                    }

                    return (PromptBoxValidation.Invalid, TextKeyExtensions.GetString(TextKeysArmoniaCommon.TypedTemplateNameAlreadyExists));
                }));

            if (!string.IsNullOrWhiteSpace(templateName))
            {
                var templatePath = System.IO.Path.Combine(m_host.TemplatesDirectory, templateName + ".pawtpl2");
                return SaveAudioSystemStatus(templatePath, AdvancedSaveAudioSystemOptions.Template);
            }

            return false;
        }

        public void SaveAudioSystemStatusAsTemplateAsync()
        {
            IoC.Get<IApplicationBusyManager>().DoAsyncBusyOperation(() =>
            {
                SaveAudioSystemStatusAsTemplate();
            });
        }

        public void SaveAudioSystemStatusAsync(string path = null, SaveAudioSystemOptions options = null)
        {
            IoC.Get<IApplicationBusyManager>().DoAsyncBusyOperation(() =>
            {
                SaveAudioSystemStatus(path, options);
            });
        }

        /// <summary>
        /// Without a current path, the saving-project box collects the location synchronously.
        /// Otherwise the system is saved to CurrentPath with default options, and a cloud project
        /// still goes to the cloud because no location is forced.
        /// </summary>
        public bool SaveAudioSystemStatusOverCurrent()
        {
            bool result = true;
            if (string.IsNullOrEmpty(CurrentPath))
            {
                var saveProjectBoxResult = IoC.Get<IArmoniaWindowManager>().ShowSavingProjectBox(isMoveToCloud: false, async: false);

                if (saveProjectBoxResult == null || saveProjectBoxResult.Canceled || saveProjectBoxResult.SaveSucceeded == false)
                {
                    result = false;
                }
            }
            else
            {
                result = SaveAudioSystemStatus(CurrentPath);
            }

            return result;
        }

        public void SaveAudioSystemStatusOverCurrentAsync()
        {
            if (string.IsNullOrEmpty(CurrentPath))
            {
                IoC.Get<IArmoniaWindowManager>().ShowSavingProjectBox(isMoveToCloud: false, async: true);
            }
            else
            {
                SaveAudioSystemStatusAsync(CurrentPath);
            }
        }

        /// <summary>
        /// TimeSpan.Zero becomes -1 ms, the Timer value for infinite, which stops the timer; the
        /// same interval serves as due time and period. An existing timer is reused through Change,
        /// and the first call creates it.
        /// </summary>
        public void SetAutoSaveTimer(TimeSpan interval)
        {
            if (interval.Equals(TimeSpan.Zero))
            {
                interval = TimeSpan.FromMilliseconds(-1);
            }

            var timer = m_autoSaveTimer;

            if (timer != null)
            {
                timer.Change(interval, interval);
            }
            else
            {
                m_autoSaveTimer = new Timer(_ => autoSaveAudioSystemStatus(), state: null, interval, interval);
            }
        }

        public void SetIsCloudProject(bool isCloudProject)
        {
            IsCloudProject = isCloudProject;
        }

        /// <summary>
        /// SaveAudioSystemStatus calls this with new ids, and calls it again with the old id to
        /// roll back a failed save.
        /// </summary>
        public void SetProjectId(Guid id)
        {
            var oldID = ProjectId;
            ProjectId = id;
            ProjectIdChanged?.Invoke(this, new ValueChangedEventArgs<Guid>(oldID, id));
        }

        public void SetProjectVersionId(Guid id)
        {
            var oldID = ProjectVersionId;
            ProjectVersionId = id;
            ProjectVersionIdChanged?.Invoke(this, new ValueChangedEventArgs<Guid>(oldID, id));
        }

        /// <summary>
        /// Gives the project a new identity and empties the metadata. Each setter whose value
        /// changes marks the project modified, which ResetAudioSystemCore clears afterwards with
        /// SetIsModified(false). IsCloudProject, ProjectFolderId, LastModifiedDateTime and
        /// CurrentPath are not touched.
        /// </summary>
        public void ClearInfo()
        {
            SetProjectId(Guid.NewGuid());
            SetProjectVersionId(Guid.NewGuid());
            ProjectName = string.Empty;
            ProjectLocation = string.Empty;
            ProjectLatLon = string.Empty;
            ProjectCompany = string.Empty;
            ProjectNotes = string.Empty;
            ProjectType = string.Empty;
            ContactName = string.Empty;
            ContactCompany = string.Empty;
            ContactEmail = string.Empty;
            ContactPhone = string.Empty;
            ExcludeLocalHost = false;
            ViewsHostsSort = (int)ViewsHostsSorts.Custom;
            ViewsHostsIsSortAsc = false;
            IsShownViewsHostTab = false;
        }

        /// <summary>
        /// Wraps the arguments in a GarsalinEvent and raises RaiseEvent; without subscribers
        /// nothing happens.
        /// </summary>
        public void FireEvent(bool active, string eventIdentifier, params object[] values)
        {
            RaiseEvent?.Invoke(this, new GarsalinEvent(active, eventIdentifier, values));
        }

        #endregion

        #region protected

        /// <summary>
        /// Adds the IsAutoSave and IsTemplate flags to the public options. Their private init lets
        /// only the presets in this class set them.
        /// </summary>
        protected class AdvancedSaveAudioSystemOptions : SaveAudioSystemOptions
        {
            public AdvancedSaveAudioSystemOptions()
            { }

            public AdvancedSaveAudioSystemOptions(SaveAudioSystemOptions options)
                : base(options)
            { }

            /// <summary>
            /// Forced local with messages suppressed. SaveAudioSystemStatus uses IsAutoSave to skip
            /// cloud-flag changes and to clear only the auto-save dirty flag on success.
            /// </summary>
            public static readonly AdvancedSaveAudioSystemOptions AutoSave = new AdvancedSaveAudioSystemOptions()
            {
                IsAutoSave = true,
                SuppressMessages = true,
                ForceLocation = SaveAudioSystemOptions.Location.Local,
                ChangeVersionId = true,
                NewVersionName = "Autosave"
            };

            /// <summary>
            /// Shared instance with every option at its default, used when callers pass null.
            /// </summary>
            public static readonly AdvancedSaveAudioSystemOptions Default = new AdvancedSaveAudioSystemOptions();

            /// <summary>
            /// Template saves are forced local, so a cloud project's template stays a local file.
            /// IsTemplate keeps CurrentPath and the modified state unchanged on success.
            /// </summary>
            public static readonly AdvancedSaveAudioSystemOptions Template = new AdvancedSaveAudioSystemOptions()
            {
                IsTemplate = true,
                ForceLocation = SaveAudioSystemOptions.Location.Local
            };

            public bool IsAutoSave { get; private init; }

            public bool IsTemplate { get; private init; }
        }

        /// <summary>
        /// Adds LoadFromRecovery, which makes LoadAudioSystem mark the loaded system modified.
        /// </summary>
        protected class AdvancedLoadAudioSystemOptions : LoadAudioSystemOptions
        {
            public AdvancedLoadAudioSystemOptions()
            { }

            public AdvancedLoadAudioSystemOptions(LoadAudioSystemOptions options)
                : base(options)
            { }

            public static readonly AdvancedLoadAudioSystemOptions Default = new AdvancedLoadAudioSystemOptions();

            public static readonly AdvancedLoadAudioSystemOptions EmergencyStatusRecovery = new AdvancedLoadAudioSystemOptions()
            {
                LoadFromRecovery = true
            };

            public bool LoadFromRecovery { get; init; }
        }

        #endregion

        #region private

        /// <summary>
        /// Holds one CSV row per device. Index fixes each property's column, so export and import
        /// agree on positions. FromEntity fills a row from a device and ApplyTo writes a row back.
        /// "DHCP" stands for dynamic addressing, and empty or null cells stand for values the
        /// device lacks.
        /// </summary>
        protected class BulkEditData
        {
            /// <summary>
            /// Label exported for the redundant port mode on devices with UseSplitRedundant;
            /// ApplyTo maps it back to "Redundant".
            /// </summary>
            private const string SPLIT_REDUNDANT = "Split-Redundant";

            [Index(0)]
            public string DeviceSerial { get; set; }

            [Index(1)]
            public Guid DeviceId { get; set; }

            [Index(2)]
            public string DeviceName { get; set; }

            [Index(3)]
            public string DanteName { get; set; }

            [Index(4)]
            public int? DanteLatency { get; set; }

            [Index(5)]
            public int? DanteSampleRate { get; set; }

            [Index(6)]
            public double? MainsCurrentLimiter { get; set; }

            [Index(7)]
            public string NetworkMode { get; set; }

            /// <summary>
            /// Port1 to Port3 are filled for devices with UsesPortsInsteadOfProtocols, and the
            /// Control and Aoip columns from index 14 for the others, so a row uses only one of the
            /// two sets.
            /// </summary>
            [Index(8)]
            public string Port1Ip { get; set; }

            [Index(9)]
            public string Port1Subnet { get; set; }

            [Index(10)]
            public string Port2Ip { get; set; }

            [Index(11)]
            public string Port2Subnet { get; set; }

            [Index(12)]
            public string Port3Ip { get; set; }

            [Index(13)]
            public string Port3Subnet { get; set; }

            [Index(14)]
            public string ControlIp { get; set; }

            [Index(15)]
            public string ControlSubnet { get; set; }

            [Index(16)]
            public string AoipPrimaryIp { get; set; }

            [Index(17)]
            public string AoipPrimarySubnet { get; set; }

            [Index(18)]
            public string AoipSecondaryIp { get; set; }

            [Index(19)]
            public string AoipSecondarySubnet { get; set; }

            /// <summary>
            /// A value of 0 is passed as false and 1 as true; any other value, or an empty cell, is
            /// passed as null.
            /// </summary>
            [Index(20)]
            public int? DanteDisableTx { get; set; }

            /// <summary>
            /// DHCP settings export as "DHCP" with an empty subnet, static ones as their address
            /// strings, and a protocol the device lacks as null for both.
            /// </summary>
            private static void getProtocolInfo(IProvideNetworkConfig provideNetworkConfig, PortProtocol protocol, out string ip, out string subnet)
            {
                if (provideNetworkConfig.AvailablePortProtocols.TryGetValue(protocol, out var settings))
                {
                    if (settings.CurrentSettings.AddressingConfiguration == GarsalinSDK.Network.Abstraction.NetworkRouting.DHCP)
                    {
                        ip = "DHCP";
                        subnet = string.Empty;
                    }
                    else
                    {
                        ip = settings.CurrentSettings.Ip?.ToString();
                        subnet = settings.CurrentSettings.SubnetMask?.ToString();
                    }
                }
                else
                {
                    ip = null;
                    subnet = null;
                }
            }

            /// <summary>
            /// Inverse of getProtocolInfo. "DHCP" in any letter case selects DHCP with no
            /// addresses; any other text must parse as an IP address and subnet mask.
            /// IPAddress.Parse throws on an empty or malformed cell, and BulkEditImport reports
            /// that as a failure for the device.
            /// </summary>
            private static void parseIp(string ip, string subnet, out GarsalinSDK.Network.Abstraction.NetworkRouting mode, out IPAddress ipAddress, out IPAddress subnetAddress)
            {
                if ("DHCP".Equals(ip, StringComparison.OrdinalIgnoreCase))
                {
                    mode = GarsalinSDK.Network.Abstraction.NetworkRouting.DHCP;
                    ipAddress = null;
                    subnetAddress = null;
                    return;
                }

                mode = GarsalinSDK.Network.Abstraction.NetworkRouting.Static;
                ipAddress = IPAddress.Parse(ip);
                subnetAddress = IPAddress.Parse(subnet);
            }

            /// <summary>
            /// Steps run in order: name, mains limit, Dante settings, port mode, then addressing
            /// for each protocol. An exception stops the remaining steps but leaves the earlier
            /// ones applied. The device name is always overwritten, even with an empty cell.
            /// </summary>
            public void ApplyTo(IRemoteableEntity entity)
            {
                if (entity.Id != DeviceId || entity.Serial != DeviceSerial)
                {
                    throw new Exception($"Can't apply bulk edit to a device that does not match id and serial {entity.Id} != {DeviceId} or {entity.Serial} != {DeviceSerial}");
                }

                entity.Name = DeviceName;

                if (entity is IProvideMainsLimit mainsLimit)
                {
                    // An empty limiter cell leaves the limit unchanged.
                    if (MainsCurrentLimiter.HasValue && mainsLimit.MainsCurrentLimit != null)
                    {
                        mainsLimit.MainsCurrentLimit.EditableState = MainsCurrentLimiter.Value;
                    }
                }

                if (entity is IProvideDanteInfo danteInfo)
                {
                    danteInfo.SetDanteSettings(
                        DanteName,
                        DanteLatency,
                        DanteSampleRate,
                        DanteDisableTx switch
                        {
                            0 => false,
                            1 => true,
                            _ => null
                        });
                }

                if (entity is IProvidePortConfig provideNetworkMode && !string.IsNullOrEmpty(NetworkMode))
                {
                    var networkMode = NetworkMode;
                    // Example: on a UseSplitRedundant device, a row saying "Split-Redundant" looks
                    // up "Redundant". Any label missing from AvailablePortConfigurations throws an
                    // exception that lists the supported labels.
                    if (provideNetworkMode.UseSplitRedundant && networkMode == SPLIT_REDUNDANT)
                    {
                        networkMode = "Redundant";
                    }

                    int networkModeTargetIndex = -1;
                    var networkModeDict = provideNetworkMode.AvailablePortConfigurations?.RemoteState;
                    if (networkModeDict != null)
                    {
                        // Takes the first index whose label equals the requested mode.
                        foreach (var pair in networkModeDict.Where(pair => pair.Value == networkMode))
                        {
                            networkModeTargetIndex = pair.Key;
                            break;
                        }
                    }

                    if (networkModeTargetIndex < 0)
                    {
                        throw new InvalidOperationException($"Unsupported network mode '{networkMode}', supported values are {string.Join(" ", provideNetworkMode.AvailablePortConfigurations?.RemoteState.Values ?? Enumerable.Empty<string>())}");
                    }

                    // SetPortConfiguration is called only when the mode actually changes, and a
                    // false return aborts the rest of the row.
                    if (provideNetworkMode.CurrentPortConfiguration?.RemoteState != networkModeTargetIndex && !provideNetworkMode.SetPortConfiguration(networkModeTargetIndex))
                    {
                        throw new Exception("Error occurred during port config set");
                    }
                }

                if (entity is IProvideNetworkConfig provideNetworkConfig)
                {
                    foreach (var (protocol, settings) in provideNetworkConfig.AvailablePortProtocols)
                    {
                        GarsalinSDK.Network.Abstraction.NetworkRouting mode;
                        IPAddress ipAddress;
                        IPAddress subnetAddress;
                        // Maps each available protocol to a column pair: ControlApp to Port1 or
                        // Control, Aoip and ControlDevice to Port2 or AoipPrimary, and
                        // AoipSecondary to Port3 or AoipSecondary. Other protocols are skipped.
                        if (provideNetworkConfig.UsesPortsInsteadOfProtocols)
                        {
                            switch (protocol)
                            {
                                case PortProtocol.ControlApp:
                                    parseIp(Port1Ip, Port1Subnet, out mode, out ipAddress, out subnetAddress);
                                    break;
                                case PortProtocol.Aoip:
                                case PortProtocol.ControlDevice:
                                    parseIp(Port2Ip, Port2Subnet, out mode, out ipAddress, out subnetAddress);
                                    break;
                                case PortProtocol.AoipSecondary:
                                    parseIp(Port3Ip, Port3Subnet, out mode, out ipAddress, out subnetAddress);
                                    break;
                                default:
                                    continue;
                            }
                        }
                        else
                        {
                            switch (protocol)
                            {
                                case PortProtocol.ControlApp:
                                    parseIp(ControlIp, ControlSubnet, out mode, out ipAddress, out subnetAddress);
                                    break;
                                case PortProtocol.Aoip:
                                case PortProtocol.ControlDevice:
                                    parseIp(AoipPrimaryIp, AoipPrimarySubnet, out mode, out ipAddress, out subnetAddress);
                                    break;
                                case PortProtocol.AoipSecondary:
                                    parseIp(AoipSecondaryIp, AoipSecondarySubnet, out mode, out ipAddress, out subnetAddress);
                                    break;
                                default:
                                    continue;
                            }
                        }


                        // Writes only on change: a different mode or, in static mode, a different
                        // address or mask. Switching to DHCP sends a null gateway and DNS; static
                        // addressing keeps the current gateway and DNS.
                        if (mode != settings.CurrentSettings.AddressingConfiguration ||
                            mode != GarsalinSDK.Network.Abstraction.NetworkRouting.DHCP && (!ipAddress.Equals(settings.CurrentSettings.Ip) || !subnetAddress.Equals(settings.CurrentSettings.SubnetMask)))
                        {
                            var dns = mode == GarsalinSDK.Network.Abstraction.NetworkRouting.DHCP ? null : settings.CurrentSettings.Dns;
                            var gateway = mode == GarsalinSDK.Network.Abstraction.NetworkRouting.DHCP ? null : settings.CurrentSettings.Gateway;

                            if (!provideNetworkConfig.SetIPConfiguration(protocol, new NetInterfaceSettings(mode, ipAddress, subnetAddress, gateway, dns)))
                            {
                                throw new Exception($"Error occurred during ip set for {protocol}");
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Reads the Dante and port values from RemoteState and the mains limiter from
            /// EditableState, the same property ApplyTo writes.
            /// </summary>
            public static BulkEditData FromEntity(IRemoteableEntity entity)
            {
                var result = new BulkEditData()
                {
                    DeviceSerial = entity.Serial,
                    DeviceId = entity.Id,
                    DeviceName = entity.Name
                };

                if (entity is IProvideDanteInfo danteInfo)
                {
                    result.DanteName = danteInfo.DanteName?.RemoteState;
                    result.DanteLatency = danteInfo.DanteLatency?.RemoteState;
                    result.DanteSampleRate = danteInfo.DanteSampleRate?.RemoteState;
                    result.DanteDisableTx = danteInfo.DisableDanteTx?.RemoteState switch
                    {
                        false => 0,
                        true => 1,
                        _ => (int?)null
                    };
                }

                if (entity is IProvideMainsLimit mainsLimit)
                {
                    result.MainsCurrentLimiter = mainsLimit.MainsCurrentLimit?.EditableState;
                }

                if (entity is IProvidePortConfig portConfig)
                {
                    // A missing current configuration looks up key -1, which fails and leaves
                    // NetworkMode null.
                    if (portConfig.AvailablePortConfigurations?.RemoteState.TryGetValue(portConfig.CurrentPortConfiguration?.RemoteState ?? -1, out var networkMode) == true)
                    {
                        if (portConfig.UseSplitRedundant && networkMode == "Redundant")
                        {
                            networkMode = SPLIT_REDUNDANT;
                        }

                        result.NetworkMode = networkMode;
                    }
                }

                if (entity is IProvideNetworkConfig networkConfig)
                {
                    // Port2 falls back to the ControlDevice protocol when the device has no Aoip
                    // protocol, mirroring ApplyTo, which maps both protocols to the same columns.
                    getProtocolInfo(networkConfig, PortProtocol.ControlApp, out var port1Ip, out var port1Subnet);
                    getProtocolInfo(networkConfig, PortProtocol.Aoip, out var port2Ip, out var port2Subnet);
                    getProtocolInfo(networkConfig, PortProtocol.ControlDevice, out var forcedPort2Ip, out var forcedPort2Subnet);
                    getProtocolInfo(networkConfig, PortProtocol.AoipSecondary, out var port3Ip, out var port3Subnet);

                    if (networkConfig.UsesPortsInsteadOfProtocols)
                    {
                        result.Port1Ip = port1Ip;
                        result.Port1Subnet = port1Subnet;
                        result.Port2Ip = port2Ip ?? forcedPort2Ip;
                        result.Port2Subnet = port2Subnet ?? forcedPort2Subnet;
                        result.Port3Ip = port3Ip;
                        result.Port3Subnet = port3Subnet;
                    }
                    else
                    {
                        result.ControlIp = port1Ip;
                        result.ControlSubnet = port1Subnet;
                        result.AoipPrimaryIp = port2Ip ?? forcedPort2Ip;
                        result.AoipPrimarySubnet = port2Subnet ?? forcedPort2Subnet;
                        result.AoipSecondaryIp = port3Ip;
                        result.AoipSecondarySubnet = port3Subnet;
                    }
                }

                return result;
            }
        }

        // Actual values
        private string m_contactCompany;
        private string m_contactEmail;
        private string m_contactName;
        private string m_contactPhone;
        private bool m_excludeLocalHost;
        private bool m_isCloudProject;
        private bool m_isShownViewsHostTab;
        private string m_projectCompany;
        private string m_projectLatLon;
        private string m_projectLocation;
        private string m_projectName;
        private string m_projectNotes;
        private string m_projectType;
        /// <summary>
        /// Guarded by m_systemBusyLock only during DoSystemBusyOperation's test-and-set; other code
        /// reads and writes it directly.
        /// </summary>
        private bool m_systemIsBusy;
        private readonly object m_systemBusyLock = new object();
        private bool m_viewsHostsIsSortAsc;
        private int m_viewsHostsSort;

        // Autosave
        private const int SECONDS_OF_INACTIVITY_BEFORE_AUTOSAVING = 45;
        /// <summary>
        /// Created on the first SetAutoSaveTimer call and reused after that; the field keeps the
        /// timer referenced so it continues to fire.
        /// </summary>
        private Timer m_autoSaveTimer;

        // Services
        private readonly IFileTypeManager m_fileTypeManager;
        private readonly IArmoniaHostApplication m_host;
        private readonly ShowMessageBox m_showMessageBox;
        private readonly ShowSelectPathDialog m_showSelectPathDialog;
        private readonly ShowLocalizedStatusMessage m_showStatusMessage;
        #endregion
    }
}
