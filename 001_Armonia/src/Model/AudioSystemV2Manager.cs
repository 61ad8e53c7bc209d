/*
 * Saves the current audio system into a compressed archive and rebuilds an audio system from an
 * extracted archive folder. ExportAudioSystem writes each section (layout, system infos,
 * user-created devices, installation configuration, plugin, feature, entity and remote-entity
 * statuses, preview image) into a temporary folder with fixed timestamps, then compresses that
 * folder to the target path. LoadSystemStatusFromFolder reads the same folder layout back in a
 * fixed order: system infos and features, devices, entities deserialized in parallel by
 * addEntityAsync, the links between entities, installation data, remote links and finally plugins.
 * ForWithProgress drives per-item progress reporting in both directions, while the static progress
 * fields at the bottom are shared by the parallel entity loads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Path = System.IO.Path;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Armonia.Common;
using Armonia.Common.Localization;
using Armonia.UI;
using Armonia.UI.Shell;
using Atlantis;
using Caliburn.Micro;
using GarsalinSDK;
using GarsalinSDK.Audio.Common;
using GarsalinSDK.Audio.Common.InstallSys.Statuses;
using GarsalinSDK.Audio.Entities;
using GarsalinSDK.Audio.Entities.Enums;
using GarsalinSDK.Audio.Entities.Extensions;
using GarsalinSDK.Audio.Entities.Features;
using GarsalinSDK.Audio.Entities.InstallSys;
using GarsalinSDK.Audio.Entities.Interfaces;
using GarsalinSDK.Audio.Entities.Speakers;
using GarsalinSDK.Audio.Entities.Status;
using GarsalinSDK.Audio.Entities.Zones;
using GarsalinSDK.Audio.Projects;
using GarsalinSDK.Audio.Projects.Interfaces;
using GarsalinSDK.Audio.Projects.Status.AudioSystem;
using GarsalinSDK.Collections.Threading;
using GarsalinSDK.Compressing.SevenZip;
using GarsalinSDK.Controls.Screenshot;
using GarsalinSDK.Diagnostics.Logging;
using LogManager = GarsalinSDK.Diagnostics.Logging.LogManager;
using GarsalinSDK.Entities;
using GarsalinSDK.Entities.Extensions;
using GarsalinSDK.Entities.Grouping;
using GarsalinSDK.Extensions;
using GarsalinSDK.Globalization;
using GarsalinSDK.IO;
using GarsalinSDK.Interfaces;
using GarsalinSDK.MVVM.Windows;
using GarsalinSDK.Plugins;
using GarsalinSDK.Serialization;
using GarsalinSDK.Wrapper.Audinate;
using Directory = System.IO.Directory;
using File = System.IO.File;
using Size = System.Windows.Size;

namespace Armonia.Model
{
    /// <summary>
    /// Holds no per-instance state; its only mutable state is the entity-load progress total, which
    /// LoadSystemStatusFromFolder resets before each batch of entity files and the addEntityAsync
    /// tasks advance.
    /// </summary>
    public static class AudioSystemV2Manager
    {
        /// <summary>
        /// Deserializes one entity file on a background task and adds it to audioSystem, returning
        /// a task that completes with the added status or null. The result is set in finally, so
        /// the returned task completes on every path, including empty files, failed deserialization
        /// and exceptions; callers detect failure by a null result. Statuses that were read but
        /// rejected go into failedEntities, which all concurrent calls share. A non-null newGuid
        /// replaces the stored Id.
        /// </summary>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Reviewed. Suppression is OK here.")]
        private static Task<AudioSystemStatusEntity> addEntityAsync(AudioSystem audioSystem, string file, double singleStepIncrement, string newGuid, ICollection<AudioSystemStatusEntity> failedEntities, bool isTemplate)
        {
            // The caller gets the TaskCompletionSource task rather than the StartNew task, so it
            // carries the status and does not fault when the body below rethrows.
            TaskCompletionSource<AudioSystemStatusEntity> tcs = new TaskCompletionSource<AudioSystemStatusEntity>();

            Task.Factory.StartNew(() =>
            {
                // Path.GetFileName returns null only for a null path; the fallback keeps log
                // messages non-null.
                string shortFileName = Path.GetFileName(file) ?? file;

                AudioSystemStatusEntity status = null;

                LogManager.WriteTrace($"Adding entity from file {shortFileName}");

                try
                {
                    using Stream stream = File.OpenRead(file);

                    // A zero-length file gives a null result without being listed as failed, so it
                    // is skipped apart from the warning.
                    if (stream.Length <= 0L)
                    {
                        status = null;
                        LogManager.WriteWarning($"Empty entity file {shortFileName}");
                        return;
                    }

                    status = Serializer<AudioSystemStatusEntity>.LoadBinary(stream);
                    if (status == null)
                    {
                        LogManager.WriteWarning($"Can't deserialize entity file {shortFileName}");
                        return;
                    }

                    // A status without ModelId cannot be added; it is recorded as failed so its
                    // Name appears in the message shown after all loads finish.
                    if (status.ModelId == null)
                    {
                        failedEntities.Add(status);
                        status = null;
                        LogManager.WriteWarning($"Invalid model id in entity file {shortFileName}");
                        return;
                    }

                    // Template loads pass the mapped id, e.g. a file named A with newGuidsMap[A] =
                    // B is added with Id B; project loads pass the file name itself.
                    if (newGuid != null)
                    {
                        status.Id = newGuid;
                    }

                    // Template loads combine the Load and Template flags; a false return counts as
                    // a failure and nulls the result so relationship mapping skips this entity.
                    if (audioSystem.AddEntity(status, isTemplate ? StatusOperation.Load | StatusOperation.Template : StatusOperation.Load))
                    {
                        LogManager.WriteTrace($"Added entity from file {shortFileName}");
                    }
                    else
                    {
                        LogManager.WriteWarning($"Failed to add entity from file {shortFileName}");
                        failedEntities.Add(status);
                        status = null;
                    }
                }
                catch (InvalidCastException ex)
                {
                    // A cast failure is logged and swallowed: the entity counts as failed only if
                    // it was already deserialized, and the other files keep loading.
                    LogManager.WriteWarning(ex.GetLogMessage($"Failed to add entity from file {shortFileName}"));
                    if (status != null)
                    {
                        failedEntities.Add(status);
                        status = null;
                    }
                }
                catch (Exception e)
                {
                    // Other exceptions are logged and rethrown after the failure is recorded; the
                    // finally still sets the result first, so the waiting caller sees null rather
                    // than the exception.
                    LogManager.WriteWarning(e.GetLogMessage($"Exception on add entity from file {shortFileName}"));
                    if (status != null)
                    {
                        failedEntities.Add(status);
                        status = null;
                    }
                    throw;
                }
                finally
                {
                    // Runs for every outcome, so each file advances progress by exactly one step
                    // whether it loaded, was skipped or failed.
                    tcs.SetResult(status);
                    double progress;
                    // Many tasks finish concurrently, so the shared total is advanced under the
                    // lock; with 4 files each adds 25 and the display reaches 100 once all four
                    // are done, in whatever order they finish.
                    lock (m_addEntityProgressLock)
                        progress = m_addEntityProgressPercentual += singleStepIncrement;
                    // The int cast truncates, so with 6 files the first step shows 16.
                    IoC.Get<ShowLocalizedSaveStatusMessage>().Invoke(true, false, (int)progress, TextKeysArmoniaCommon.LoadingElement.LocalizationSource, TextKeysArmoniaCommon.LoadingElement.Key, "Entities");
                }
            });

            return tcs.Task;
        }

        /// <summary>
        /// Bundles the system to export with ForceLocal, which ExportAudioSystem passes on to
        /// ArmoniaStatusHelper.GetAudioSystemInfos when it builds the info file.
        /// </summary>
        public class ExportAudioSystemParams
        {
            public AudioSystem AudioSystem { get; }
            public bool ForceLocal { get; }

            public ExportAudioSystemParams(AudioSystem system, bool forceLocal)
            {
                AudioSystem = system;
                ForceLocal = forceLocal;
            }
        }

        /// <summary>
        /// Sets the Creation, Last Access and Last Write UTC timestamps of the given path to 1/1/2000 00:00:00 (f)
        /// <para>This is used to save metadata-agnostic files, in order for the file to be binary-equal to a file with same content</para>
        /// </summary>
        /// <param name="filePath">The path to set the timestamps to</param>
        private static void setZeroDateTimeToFile(string filePath)
        {
            // Callers run this only after the file is closed, because any later write would move
            // the last-write time again.
            File.SetCreationTimeUtc(filePath, AudioSystemV3Helper.UTC0);
            File.SetLastAccessTimeUtc(filePath, AudioSystemV3Helper.UTC0);
            File.SetLastWriteTimeUtc(filePath, AudioSystemV3Helper.UTC0);
        }

        /// <summary>
        /// Sets the Creation, Last Access and Last Write UTC timestamps of the given path to 1/1/2000 00:00:00 (f)
        /// <para>This is used to save metadata-agnostic files, in order for the file to be binary-equal to a file with same content</para>
        /// </summary>
        /// <param name="path">The path to set the timestamps to</param>
        private static void setZeroDateTimeToFolder(string path)
        {
            Directory.SetCreationTimeUtc(path, AudioSystemV3Helper.UTC0);
            Directory.SetLastAccessTimeUtc(path, AudioSystemV3Helper.UTC0);
            Directory.SetLastWriteTimeUtc(path, AudioSystemV3Helper.UTC0);
        }

        /// <summary>
        /// Builds the archive in a fresh temporary folder and compresses it to path, returning true
        /// only if every stage succeeded. Each early false return and any exception still reach the
        /// finally, which removes the temporary folder and clears the save status. infoStatus stays
        /// null unless the info stage was reached, and stays set even if a later stage fails;
        /// isTemplate only reaches the info builder.
        /// </summary>
        public static bool ExportAudioSystem(string path, ExportAudioSystemParams data, out AudioSystemInfoStatus infoStatus, bool isTemplate)
        {
            infoStatus = null;

            // A null params object or a null system returns false before any folder is created or
            // any status is shown.
            if (data?.AudioSystem == null)
            {
                return false;
            }

            string workingFolder = null;
            try
            {
                AudioSystemImportExportCommon.SaveStatusSaving("Layout data");

                // The whole temporary folder is compressed at the end, so each file written below
                // lands in the archive under the relative path the loader reads.
                workingFolder = TempManager.GetUniqueTempFolder();
                string entitiesFolder = System.IO.Path.Combine(workingFolder, AudioSystemImportExportCommon.ENTITIES_SUBFOLDER);

                // Each subfolder is deleted if present and recreated, so no stale file can enter
                // the archive; its timestamps are then fixed so that identical content gives
                // identical archive bytes.
                if (System.IO.Directory.Exists(entitiesFolder))
                {
                    System.IO.Directory.Delete(entitiesFolder, true);
                }

                System.IO.Directory.CreateDirectory(entitiesFolder);
                setZeroDateTimeToFolder(entitiesFolder);
                string remoteEntitiesFolder = System.IO.Path.Combine(workingFolder, AudioSystemImportExportCommon.REMOTE_ENTITIES_SUBFOLDER);

                if (System.IO.Directory.Exists(remoteEntitiesFolder))
                {
                    System.IO.Directory.Delete(remoteEntitiesFolder, true);
                }

                System.IO.Directory.CreateDirectory(remoteEntitiesFolder);
                setZeroDateTimeToFolder(remoteEntitiesFolder);
                string featuresFolder = System.IO.Path.Combine(workingFolder, AudioSystemImportExportCommon.FEATURES_SUBFOLDER);

                if (System.IO.Directory.Exists(featuresFolder))
                {
                    System.IO.Directory.Delete(featuresFolder, true);
                }

                System.IO.Directory.CreateDirectory(featuresFolder);
                setZeroDateTimeToFolder(featuresFolder);
                string pluginsFolder = System.IO.Path.Combine(workingFolder, AudioSystemImportExportCommon.PLUGINS_SUBFOLDER);

                if (System.IO.Directory.Exists(pluginsFolder))
                {
                    System.IO.Directory.Delete(pluginsFolder, true);
                }

                System.IO.Directory.CreateDirectory(pluginsFolder);
                setZeroDateTimeToFolder(pluginsFolder);
                string layoutFile = System.IO.Path.Combine(workingFolder, AudioSystemImportExportCommon.LAYOUT_FILE);

                // Missing layout data aborts the export before anything else is written.
                if (!AudioSystemImportExportCommon.TryGetArmoniaLayoutData(out string layout))
                {
                    return false;
                }

                System.IO.File.WriteAllText(layoutFile, layout);
                setZeroDateTimeToFile(layoutFile);
                string roomsFile = System.IO.Path.Combine(workingFolder, AudioSystemImportExportCommon.ROOMS_FILE);

                // The rooms file is always written empty; only its presence is archived.
                using (Stream s = System.IO.File.Create(roomsFile))
                {
                    s.Flush();
                    s.Close();
                }

                setZeroDateTimeToFile(roomsFile);
                infoStatus = ArmoniaStatusHelper.GetAudioSystemInfos(isTemplate, data.ForceLocal);
                string infoFile = System.IO.Path.Combine(workingFolder, AudioSystemImportExportCommon.SYSTEM_INFOS_FILE);

                using (Stream s = System.IO.File.Create(infoFile))
                {
                    // The loader reads this file back with
                    // Serializer<AudioSystemInfoStatus>.LoadBinary and takes the system name,
                    // project ids, project mode and cloud flag from it.
                    Serializer<AudioSystemInfoStatus>.SaveBinary(infoStatus, s, VersionAgnosticSerializationBinder.Default);
                    s.Flush();
                    s.Close();
                }

                setZeroDateTimeToFile(infoFile);

                string danteDevicesStatusFile = System.IO.Path.Combine(workingFolder, AudioSystemImportExportCommon.DANTE_DEVICES_FILE);

                // A failed export of user-created devices aborts the whole export; the plugin,
                // feature and entity stages below have no false return of their own.
                if (!DanteApiManager.Instance.ExportUserCreatedToFile(danteDevicesStatusFile))
                {
                    LogManager.WriteError("Error while exporting user created dante devices");
                    return false;
                }

                setZeroDateTimeToFile(danteDevicesStatusFile);

                // The entity list is copied once and used by both the installation export and the
                // entity stage, so both see the same set.
                List<IEntity> allEntities = data.AudioSystem.Entities.ToList();

                TotalConfigurationStatus installConfigurationStatus = InstallationSystemManager.Instance.GetTotalConfiguration();

                // A null total configuration skips the installation folder entirely.
                if (installConfigurationStatus != null)
                {
                    AudioSystemImportExportCommon.SaveStatusSaving("Installation Sys.");

                    string isFolder = System.IO.Path.Combine(workingFolder, AudioSystemImportExportCommon.INSTALL_SYS_FOLDER);
                    GarsalinSDK.IO.Directory.Ensure(isFolder);

                    if (!InstallationSystemHelper.ExportToFolder(isFolder, installConfigurationStatus, allEntities))
                    {
                        return false;
                    }

                    setZeroDateTimeToFolder(isFolder);

                    // Every nested folder and file written by the helper is normalised afterwards,
                    // since those were created outside setZeroDateTimeToFile.
                    foreach (string subdir in System.IO.Directory.EnumerateDirectories(isFolder, "*", SearchOption.AllDirectories))
                    {
                        setZeroDateTimeToFolder(subdir);
                    }

                    foreach (string file in System.IO.Directory.EnumerateFiles(isFolder, "*", SearchOption.AllDirectories))
                    {
                        setZeroDateTimeToFile(file);
                    }
                }

                // Each plugin status gets its own file named by the plugin token Guid; a plugin
                // with a null status still gets an empty file, which LoadPlugin skips by its zero
                // length.
                ForWithProgress(PluginManager.ActivePlugins.OfType<AudioSuitePlugin>().OfType<IStatusAware>().ToList(),
                    TextKeysArmoniaCommon.SavingElement,
                    "Plugins",
                    plugin =>
                    {
                        string file = System.IO.Path.Combine(pluginsFolder, ((Plugin)plugin).Token.Guid.ToString());

                        using (Stream s = System.IO.File.Create(file))
                        {
                            BaseStatus status = plugin.GetStatus();

                            if (status != null)
                            {
                                Serializer<BaseStatus>.SaveBinary(status, s, VersionAgnosticSerializationBinder.Default);
                            }

                            s.Flush();
                            s.Close();
                        }

                        setZeroDateTimeToFile(file);
                    });

                // Features are saved one file per feature Id using the Save representation; a null
                // representation leaves an empty file that LoadFeature skips.
                ForWithProgress(data.AudioSystem.Features.OfType<IStatusAware>().OfType<Feature>().ToList(),
                    TextKeysArmoniaCommon.SavingElement,
                    "Features",
                    feature =>
                    {
                        string file = System.IO.Path.Combine(featuresFolder, feature.Id.ToString());

                        using (Stream s = System.IO.File.Create(file))
                        {
                            BaseStatus status = AudioSystem.GetFeatureRepresentation(feature, StatusOperation.Save);

                            if (status != null)
                            {
                                Serializer<BaseStatus>.SaveBinary(status, s, VersionAgnosticSerializationBinder.Default);
                            }

                            s.Flush();
                            s.Close();
                        }

                        setZeroDateTimeToFile(file);
                    });

                //1.1
                ForWithProgress(allEntities,
                    TextKeysArmoniaCommon.SavingElement,
                    "Entities",
                    entity =>
                    {
                        // The file name is the entity Id; on load the name becomes the Id again
                        // and, for templates, the key into the new-guid map.
                        string file = System.IO.Path.Combine(entitiesFolder, entity.Id.ToString());

                        using (Stream s = System.IO.File.Create(file))
                        {
                            // A null representation produces an empty file, which addEntityAsync
                            // skips as an empty entity.
                            AudioSystemStatusEntity status = AudioSystem.GetEntityRepresentation(entity, StatusOperation.Save);
                            if (status != null)
                            {
                                Serializer<AudioSystemStatusEntity>.SaveBinary(status, s, VersionAgnosticSerializationBinder.Default);
                            }

                            s.Flush();
                            s.Close();
                        }

                        setZeroDateTimeToFile(file);
                    });

                //1.2
                ForWithProgress(data.AudioSystem.RemoteEntities.ToList(),
                    TextKeysArmoniaCommon.SavingElement,
                    "Remote Entities",
                    wrapper =>
                    {
                        // One wrapper can yield several remote statuses, each written to its own
                        // file named by its EntityGuid.
                        List<AudioSystemStatusRemoteEntity> statuses = AudioSystem.GetRemoteEntitiesRepresentation(wrapper, StatusOperation.Save);
                        foreach (AudioSystemStatusRemoteEntity status in statuses)
                        {
                            string file = System.IO.Path.Combine(remoteEntitiesFolder, status.EntityGuid);

                            using (Stream s = System.IO.File.Create(file))
                            {
                                Serializer<AudioSystemStatusRemoteEntity>.SaveBinary(status, s, VersionAgnosticSerializationBinder.Default);

                                s.Flush();
                                s.Close();
                            }

                            setZeroDateTimeToFile(file);
                        }
                    });

                //3
                AudioSystemImportExportCommon.SaveStatus(TextKeysArmoniaCommon.ZipData);
                // The preview comes from a fresh screenshot when the selected pane supports a
                // valid one; otherwise the last preview recorded by the shell is copied.
                IShell shell = IoC.Get<IShell>();
                string previewFile = System.IO.Path.Combine(workingFolder, AudioSystemImportExportCommon.PREVIEW_FILE);

                if (shell.SelectedPane is ISupportPreview customPreview && customPreview.CanTakeAValidScreenshot())
                {
                    // The capture swallows its own errors, so the archive may end up without a
                    // preview file.
                    TakeApplicationScreenshot(previewFile);
                }
                else
                {
                    GarsalinSDK.IO.File.TryCopy(shell.LastPreviewPath, previewFile);
                }

                // Compression runs only after every section is written; the temporary folder is
                // deleted here and again, if still present, in finally.
                SevenZipHelper.CompressFolder(
                    workingFolder,
                    path
                );

                System.IO.Directory.Delete(workingFolder, true);

                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including I/O errors from the staging steps or from compression,
                // is logged and turned into false.
                LogManager.Write(LogMessageType.Error, $"Error exporting AudioSystem.{Environment.NewLine}{ex}");
                return false;
            }
            finally
            {
                // Exists is checked first because workingFolder is still null if
                // GetUniqueTempFolder threw, and Directory.Exists(null) returns false.
                if (System.IO.Directory.Exists(workingFolder))
                    GarsalinSDK.IO.Directory.TryDelete(workingFolder, true);
                AudioSystemImportExportCommon.SaveStatusEmpty();
            }
        }

        /// <summary>
        /// Runs action on each item in order while reporting progress under formatKey and
        /// actionName. An empty list reports nothing and returns at once. Progress is the integer
        /// percentage of items done: with 3 items the reports are 0, 33, 66, 100 and a final 100.
        /// An exception from action leaves the loop at once and propagates to the caller, with the
        /// last percentage still reported.
        /// </summary>
        public static void ForWithProgress<T>(IList<T> list, TextKey formatKey, string actionName, Action<T> action)
        {
            if (list.Count == 0)
            {
                return;
            }

            AudioSystemImportExportCommon.SaveStatus(formatKey, 0, actionName);

            for (int i = 0; i < list.Count; ++i)
            {
                // Multiplying before dividing keeps precision: with 8 items the second step gives
                // 200 / 8 = 25, whereas dividing first in integers would give 0.
                int percentage = ((i + 1) * 100) / list.Count;
                action(list[i]);
                AudioSystemImportExportCommon.SaveStatus(formatKey, percentage, actionName);
            }

            AudioSystemImportExportCommon.SaveStatus(formatKey, 100, actionName);
        }

        /// <summary>
        /// Reads one feature status file and applies it to audioSystem. Zero-length files, as
        /// written for features with no status, are skipped. Only InvalidCastException is
        /// swallowed; errors opening the file or other deserialization errors propagate out of
        /// LoadSystemStatusFromFolder.
        /// </summary>
        public static void LoadFeature(string file, AudioSystem audioSystem, bool isTemplate)
        {
            using Stream stream = File.OpenRead(file);

            try
            {
                if (stream.Length <= 0L)
                {
                    return;
                }

                BaseStatus status = Serializer<BaseStatus>.LoadBinary(stream);

                if (status != null)
                {
                    audioSystem.SetFeatureStatus(status, isTemplate);
                }
            }
            catch (InvalidCastException)
            {
            }
        }

        /// <summary>
        /// Reads one plugin status file and hands it to
        /// AudioSystemImportExportCommon.SetPluginStatus along with the template flag, the guid map
        /// and resetActualSystem. Unlike LoadFeature, any exception after the file is opened is
        /// logged as an error and swallowed, so one bad plugin file does not stop the others; an
        /// exception from File.OpenRead, outside the try, still propagates.
        /// </summary>
        public static void LoadPlugin(string file, bool isTemplate, Dictionary<string, string> newGuidsMap, bool resetActualSystem = true)
        {
            using Stream stream = File.OpenRead(file);
            try
            {
                if (stream.Length <= 0L)
                {
                    return;
                }

                BaseStatus status = Serializer<BaseStatus>.LoadBinary(stream);
                if (status != null)
                {
                    AudioSystemImportExportCommon.SetPluginStatus(status, isTemplate, newGuidsMap, resetActualSystem);
                }
            }
            catch (Exception e)
            {
                e.LogAsError($"Error on load plugin status from file {Path.GetFileName(file)}");
            }

        }

        /// <summary>
        /// Reads one remote-entity status and registers it with the communication manager. Files
        /// that are empty, that deserialize to null or that have no LinkId are skipped. Entries
        /// with an EntityGuid are appended to remoteEntityGuidsAndUniqueIds so their links can be
        /// restored after installation data is imported. Only InvalidCastException is swallowed.
        /// </summary>
        public static void LoadRemoteEntity(string file, AudioSystem audioSystem, List<Pair<string, string>> remoteEntityGuidsAndUniqueIds)
        {
            using Stream stream = File.OpenRead(file);
            try
            {
                if (stream.Length <= 0L)
                {
                    return;
                }

                AudioSystemStatusRemoteEntity status = Serializer<AudioSystemStatusRemoteEntity>.LoadBinary(stream);
                // The null-conditional check covers a null status as well as a missing link id.
                if (string.IsNullOrEmpty(status?.LinkId))
                {
                    return;
                }

                if (!string.IsNullOrEmpty(status.EntityGuid))
                {
                    // The pair is recorded before TryAddRemoteEntity, whose result is not checked,
                    // so it is kept whatever that call does.
                    remoteEntityGuidsAndUniqueIds.Add(new Pair<string, string>(status.EntityGuid, status.UniqueId));
                }

                audioSystem.CommunicationManager.TryAddRemoteEntity(status.CommunicationId, status.UniqueId, status.ProtocolId, status.ModelId, status.UniqueId.GetRoleInfo(), status.TryGetSerial(), status.EasySwapId, new Guid());
            }
            catch (InvalidCastException)
            {
            }
        }

        /// <summary>
        /// Rebuilds the system held by IAudioSystemManagementService from an extracted archive
        /// folder; filePath only supplies the project name. A non-null newGuidsMap marks a template
        /// load: entity ids and links are remapped through it, and project identity, features,
        /// remote entities, installation data and remote links are not loaded. Returns false only
        /// when the full installation import fails in designing mode; other errors either throw or
        /// are reported and skipped.
        /// </summary>
        public static bool LoadSystemStatusFromFolder(string filePath, string statusFolder, Dictionary<string, string> newGuidsMap = null)
        {
            AudioSystem audioSystem = IoC.Get<IAudioSystemManagementService>().AudioSystem;
            // Captured before any entity is added, so it tells whether the system was empty when
            // the load started; it is later passed to LoadPlugin as resetActualSystem.
            bool resettedAudioSystem = !audioSystem.Entities.Any();
            bool loadingTemplate = newGuidsMap != null;

            //If we're loading a template, we don't need to move discovered devices into the system, they'd just be wrong.
            if (!loadingTemplate)
            {
                audioSystem.CommunicationManager.Discovery();
            }

            //1. Load system infos and speaker data

            LogManager.WriteTrace("LoadSystemFromFolder: Loading system infos");
            AudioSystemInfoStatus audioSystemInfoStatus = null;
            string audioSystemInfoStatusFile = System.IO.Path.Combine(statusFolder, AudioSystemImportExportCommon.SYSTEM_INFOS_FILE);

            // retro compatibility: In the old armoniaPlus there was an individual binary file in the AS folder.
            // For retrocompatibility we will check if this file still exists
            if (File.Exists(audioSystemInfoStatusFile))
            {
                using (Stream stream = File.OpenRead(audioSystemInfoStatusFile))
                {
                    audioSystemInfoStatus = Serializer<AudioSystemInfoStatus>.LoadBinary(stream);
                    audioSystem.Name = audioSystemInfoStatus.SystemName;
                    stream.Close();
                }
            }
            else
            {
                // Without the info file the name file is required; File.OpenRead throws
                // FileNotFoundException if it is missing, which ends the load.
                string audioSystemNameFile = System.IO.Path.Combine(statusFolder, AudioSystemImportExportCommon.SYSTEM_NAME_FILE);

                using Stream stream = File.OpenRead(audioSystemNameFile);
                audioSystem.Name = Serializer<string>.LoadBinary(stream);
                stream.Close();
            }

            if (!loadingTemplate) //do not pickup project id and other project info properties from a template
            {
                Guid projectId;
                Guid projectVersionId;
                bool projectIsCloudProject = false;

                if (audioSystemInfoStatus != null)
                {
                    // Guid.Parse throws FormatException on a malformed project id; a blank or
                    // whitespace version id is replaced with a new Guid instead.
                    projectId = Guid.Parse(audioSystemInfoStatus.ProjectId);
                    projectVersionId = string.IsNullOrWhiteSpace(audioSystemInfoStatus.ProjectVersionId) ? Guid.NewGuid() : Guid.Parse(audioSystemInfoStatus.ProjectVersionId);
                    // The mode set here later decides in step 5 whether the full installation
                    // configuration is imported.
                    IoC.Get<IProvideProjectMode>().ProjectMode = audioSystemInfoStatus.IsInstallationMode ? ProjectMode.Designing : ProjectMode.ExecutionOnline;
                    projectIsCloudProject = audioSystemInfoStatus.IsCloudProject;
                }
                else
                {
                    // retro compatibility: In the old armoniaPlus there was an individual binary file in the AS folder.
                    // For retrocompatibility we will check if this file still exists
                    string systemProjectIdFile = System.IO.Path.Combine(statusFolder, AudioSystemImportExportCommon.SYSTEM_ID_FILE);
                    if (File.Exists(systemProjectIdFile))
                    {
                        using Stream stream = File.OpenRead(systemProjectIdFile);
                        projectId = Guid.Parse(Serializer<string>.LoadBinary(stream));
                        stream.Close();
                    }
                    else
                    {
                        // With no stored id the project gets a new identity; on this path the
                        // version id is always new and the mode falls back to ExecutionOnline.
                        projectId = Guid.NewGuid();
                    }

                    projectVersionId = Guid.NewGuid();
                    IoC.Get<IProvideProjectMode>().ProjectMode = ProjectMode.ExecutionOnline;
                }

                if (!projectIsCloudProject) //do not reset the ProjectName if the project was a cloud project
                {
                    // The name is the archive file name without extension, e.g. Hall with any
                    // extension gives Hall; cloud projects keep their current name.
                    IoC.Get<IAudioSystemManagementService>().ProjectName = System.IO.Path.GetFileNameWithoutExtension(filePath);
                }

                IoC.Get<IAudioSystemManagementService>().SetProjectId(projectId);
                IoC.Get<IAudioSystemManagementService>().SetProjectVersionId(projectVersionId);
                IoC.Get<IAudioSystemManagementService>().SetIsCloudProject(projectIsCloudProject);

                string featuresFolder = System.IO.Path.Combine(statusFolder, AudioSystemImportExportCommon.FEATURES_SUBFOLDER);

                // Features are applied before any entity is added, and loadingTemplate is always
                // false on this branch. Directory.GetFiles throws if the features folder is
                // missing, so a project archive must contain it.
                ForWithProgress(Directory.GetFiles(featuresFolder),
                    TextKeysArmoniaCommon.LoadingElement,
                    "Features",
                    file => LoadFeature(file, audioSystem, loadingTemplate));
            }
            else //if we're loading a template, we should at least apply the isInstallationMode flag
            {
                // With no info file the comparison with true is false, so the template load falls
                // back to ExecutionOnline.
                IoC.Get<IProvideProjectMode>().ProjectMode = audioSystemInfoStatus?.IsInstallationMode == true ? ProjectMode.Designing : ProjectMode.ExecutionOnline;
            }

            LogManager.WriteTrace("LoadSystemFromFolder: System infos loaded");

            //2. Load dante devices
            LogManager.WriteTrace("LoadSystemFromFolder: Loading dante devices");

            if (!loadingTemplate)
            {
                //2.1 Clear user created dante devices
                DanteApiManager.Instance.ClearAllUserCreatedFlowsAndDevices();
            }

            //2.2 Load user created dante devices
            string danteDevicesStatusFile = System.IO.Path.Combine(statusFolder, AudioSystemImportExportCommon.DANTE_DEVICES_FILE);

            // A missing device file is allowed, and a failed import is only traced, so neither
            // stops the load.
            if (File.Exists(danteDevicesStatusFile))
            {
                if (!DanteApiManager.Instance.ImportUserCreatedFromFile(danteDevicesStatusFile))
                {
                    LogManager.WriteTrace("LoadSystemFromFolder: Error while loading user created dante devices");
                }
            }

            LogManager.WriteTrace("LoadSystemFromFolder: Dante devices loaded");

            //3. Entities

            Dictionary<string, List<Pair<string, string>>> groupsMapping = new Dictionary<string, List<Pair<string, string>>>();
            // Each mapping is keyed by entity Id, filled from the loaded statuses in 3.2 and
            // consumed in step 4 once every entity exists, so a link can point at an entity loaded
            // from any file.
            Dictionary<string, List<Pair<string, string>>> zonesMapping = new Dictionary<string, List<Pair<string, string>>>();
            Dictionary<string, List<Pair<string, string>>> subZonesMapping = new Dictionary<string, List<Pair<string, string>>>();
            Dictionary<string, List<Pair<string, string>>> speakersMapping = new Dictionary<string, List<Pair<string, string>>>();
            // One task per entity file; all are started before any is awaited, so files
            // deserialize concurrently.
            List<Task<AudioSystemStatusEntity>> addEntityTasks = new List<Task<AudioSystemStatusEntity>>();

            //3.1 Add entities
            LogManager.WriteTrace("LoadSystemFromFolder: Loading entities");
            string entitiesFolder = System.IO.Path.Combine(statusFolder, AudioSystemImportExportCommon.ENTITIES_SUBFOLDER);
            // Shared with every addEntityAsync task, which may add to it concurrently.
            ThreadSafeList<AudioSystemStatusEntity> failedEntities = new ThreadSafeList<AudioSystemStatusEntity>();

            if (System.IO.Directory.Exists(entitiesFolder))
            {
                string[] files = System.IO.Directory.GetFiles(entitiesFolder);

                // Progress is shown and the shared total reset before any task starts, since the
                // tasks advance it as they finish.
                IoC.Get<ShowLocalizedSaveStatusMessage>().Invoke(true, false, 0, TextKeysArmoniaCommon.LoadingElement.LocalizationSource, TextKeysArmoniaCommon.LoadingElement.Key, "Entities");
                m_addEntityProgressPercentual = 0;

                for (int i = 0; i < files.Length; ++i)
                {
                    string fileName = System.IO.Path.GetFileName(files[i]);
                    string newId = fileName;

                    if (loadingTemplate)
                    {
                        // Entity file names are the exported ids; in a template they are
                        // translated through newGuidsMap, which must hold every file name or the
                        // lookup throws KeyNotFoundException.
                        newId = newGuidsMap[fileName];
                    }

                    // 100 / files.Length is each file's share of progress, e.g. 4 files give 25
                    // each.
                    addEntityTasks.Add(addEntityAsync(audioSystem, files[i], 100.0 / files.Length, newId, failedEntities, loadingTemplate));
                }
            }

            Task[] allTasks = addEntityTasks.ToArray();
            // WaitAll does not throw for entity errors because each task always completes with a
            // result; failed files show up as null results and entries in failedEntities.
            Task.WaitAll(allTasks);
            LogManager.WriteTrace("LoadSystemFromFolder: Entities loaded");

            var failedEntitiesList = failedEntities.ToList();

            // Failed entities are listed by Name in one error message box; loading then continues
            // with the entities that were added.
            if (failedEntitiesList.Count > 0)
            {
                string failsList = string.Join(", ", failedEntitiesList.Select(x => x.Name));
                string caption = string.Format(LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.LoadSystemStatusFailsFormat), failsList);
                string text = LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.LoadSystemStatusFailsTitle);
                IoC.Get<ShowMessageBox>().Invoke(caption, text, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }

            //I've done enough work to not show progress until now, but now I really need to show it.
            IoC.Get<ShowLocalizedSaveStatusMessage>().Invoke(true, true, 0, TextKeysArmoniaCommon.LoadingElement.LocalizationSource, TextKeysArmoniaCommon.LoadingElement.Key, "Entities");

            //3.2 Make relationships between entities

            LogManager.WriteTrace("LoadSystemFromFolder: Generating entities mappings");

            // Only statuses that were added are mapped; addEntityTasks follows the file order, not
            // the order in which tasks finished.
            foreach (AudioSystemStatusEntity entityStatus in addEntityTasks.Where(t => t.Result != null).Select(t => t.Result))
            {
                List<Pair<string, string>> groups = entityStatus.Groups;
                List<Pair<string, string>> speakers = entityStatus.Speakers;
                List<Pair<string, string>> zones = entityStatus.Zones;
                List<Pair<string, string>> subZones = entityStatus.SubZones;

                // Template statuses still carry the exported ids in their relationship pairs, so
                // each referenced id is translated through newGuidsMap before the mappings are
                // built; every referenced id must be in the map.
                if (loadingTemplate)
                {
                    foreach (var group in groups)
                    {
                        group.First = newGuidsMap[group.First];
                    }

                    foreach (var speaker in speakers)
                    {
                        // Speaker pairs hold id_suffix in Second and only the id part is remapped,
                        // e.g. A_2 with A mapped to B becomes B_2.
                        var splitted = speaker.Second.Split('_');
                        speaker.Second = newGuidsMap[splitted[0]] + "_" + splitted[1];
                    }

                    if (zones != null)
                    {
                        foreach (var zone in zones)
                        {
                            zone.First = newGuidsMap[zone.First];
                        }
                    }

                    if (subZones != null)
                    {
                        foreach (var subZone in subZones)
                        {
                            // Sub-zone keys put the id second, e.g. X_A with A mapped to B becomes
                            // X_B.
                            var splitted = subZone.First.Split('_');
                            subZone.First = splitted[0] + "_" + newGuidsMap[splitted[1]];
                        }
                    }

                    // Entities needing extra template fixes are looked up in the live system by
                    // the new Id and given the raw status and the map; entities without that
                    // interface are left as they are.
                    IoC.Get<IAudioPluginHost>()
                            .AudioSystem.Entities.OfType<IRequireTemplateAdjustments>()
                            .FirstOrDefault(e => e.Id.ToString() == entityStatus.Id)?
                            .HandleTemplatePostOperation(entityStatus.Status, newGuidsMap);
                }

                // Zones and sub-zones may be null and are mapped only when present; groups and
                // speakers are always added, and Dictionary.Add throws ArgumentException if two
                // statuses share an Id.
                if (zones != null)
                {
                    zonesMapping.Add(entityStatus.Id, zones);
                }

                if (subZones != null)
                {
                    subZonesMapping.Add(entityStatus.Id, subZones);
                }

                groupsMapping.Add(entityStatus.Id, groups);
                speakersMapping.Add(entityStatus.Id, speakers);
            }

            LogManager.WriteTrace("LoadSystemFromFolder: Entities Mappings generated");
            // Hides the loading message shown for the mapping phase.
            IoC.Get<ShowLocalizedSaveStatusMessage>().Invoke(false, false, 100, TextKeysArmoniaCommon.EmptyText.LocalizationSource, TextKeysArmoniaCommon.EmptyText.Key);

            //4. Load Remote Entities and links
            List<Pair<string, string>> remoteEntityGuidsAndUniqueIds = new List<Pair<string, string>>();

            // If a template is being loaded there's nothing to load).
            if (!loadingTemplate)
            {
                //4.1 Load Remote Entities
                LogManager.WriteTrace("LoadSystemFromFolder: Loading RemoteEntities");
                string remoteEntitiesStatusFolder = System.IO.Path.Combine(statusFolder, AudioSystemImportExportCommon.REMOTE_ENTITIES_SUBFOLDER);

                // A missing remote folder leaves the pair list empty, so the link step later does
                // nothing.
                if (System.IO.Directory.Exists(remoteEntitiesStatusFolder))
                {
                    ForWithProgress(
                        Directory.GetFiles(remoteEntitiesStatusFolder),
                        TextKeysArmoniaCommon.LoadingElement,
                        "Remote Entities",
                        file => LoadRemoteEntity(file,
                            audioSystem,
                            remoteEntityGuidsAndUniqueIds));
                }

                LogManager.WriteTrace("LoadSystemFromFolder: RemoteEntities loaded");
            }

            //4.2 Restore Speakers (all speaker availability only now to avoid problem with linked loudspeaker)
            ForWithProgress(audioSystem.Entities.OfType<ISpeaker>().ToList(),
                TextKeysArmoniaCommon.LoadingElement,
                "Speakers",
                speaker =>
                {
                    // Speakers with no saved mapping, such as ones already in the system before
                    // this load, are left unchanged.
                    if (!speakersMapping.ContainsKey(speaker.Id.ToString()))
                    {
                        return;
                    }

                    audioSystem.RestoreSpeaker(speaker, speakersMapping[speaker.Id.ToString()]);
                });

            //4.3 Restore Groups

            List<IGroup> groupsList = audioSystem.Entities.OfType<IGroup>().ToList();

            // Groups are restored after speakers, then INeedRelinkGroup entities relink, and only
            // then does each group get OnLinkRestored, so that call runs once all group links are
            // in place.
            ForWithProgress(groupsList,
                TextKeysArmoniaCommon.LoadingElement,
                "Groups",
                group =>
                {
                    if (!groupsMapping.ContainsKey(group.Id.ToString()))
                    {
                        return;
                    }

                    audioSystem.RestoreGroup(group, groupsMapping[group.Id.ToString()]);
                });

            ForWithProgress(audioSystem.Entities.OfType<INeedRelinkGroup>().ToList(),
                TextKeysArmoniaCommon.LoadingElement,
                "Entity Groups",
                entity => entity.RelinkGroups());

            foreach (IGroup item in groupsList)
            {
                item.OnLinkRestored();
            }

            //4.4 Load Zones
            ForWithProgress(audioSystem.Entities.OfType<IZone>().ToList(),
                TextKeysArmoniaCommon.LoadingElement,
                "Zones",
                zone =>
                {
                    // A zone may have a speaker mapping, a sub-zone mapping, both or neither; each
                    // is applied independently.
                    string id = zone.Id.ToString();

                    if (zonesMapping.TryGetValue(id, out List<Pair<string, string>> speakerHandleUniqueId))
                    {
                        audioSystem.RestoreZone(zone, speakerHandleUniqueId);
                    }

                    if (subZonesMapping.TryGetValue(id, out List<Pair<string, string>> subZones))
                    {
                        audioSystem.RestoreSubZones(zone, subZones);
                    }
                });

            // Zone relinking runs only after every zone and sub-zone has been restored.
            ForWithProgress(audioSystem.Entities.OfType<INeedRelinkZone>().ToList(),
                TextKeysArmoniaCommon.LoadingElement,
                "Entity Zones",
                entity => entity.RelinkZones());

            if (!loadingTemplate)
            {
                //5. 4221 settings

                string isFolder = System.IO.Path.Combine(statusFolder, AudioSystemImportExportCommon.INSTALL_SYS_FOLDER);
                // Project info is imported from the installation folder on every project load, but
                // the full configuration only in designing mode; a failed full import returns
                // false with the entities already loaded.
                InstallationSystemHelper.ImportProjectInfoFromFolder(isFolder);

                if (IoC.Get<IProvideProjectMode>().ProjectMode == ProjectMode.Designing)
                {
                    IoC.Get<ShowLocalizedSaveStatusMessage>().Invoke(true, true, 0, TextKeysArmoniaCommon.LoadingElement.LocalizationSource, TextKeysArmoniaCommon.LoadingElement.Key, "Installation Sys.");

                    if (!InstallationSystemHelper.ImportFromFolder(isFolder))
                    {
                        return false;
                    }

                    IoC.Get<ShowLocalizedSaveStatusMessage>().Invoke(false, false, 100, TextKeysArmoniaCommon.EmptyText.LocalizationSource, TextKeysArmoniaCommon.EmptyText.Key);
                }

                //6. Load Remote Entities Links
                ForWithProgress(remoteEntityGuidsAndUniqueIds,
                    TextKeysArmoniaCommon.LoadingElement,
                    "Remote Entities Links",
                    entityGuidAndUniqueId =>
                    {
                        // Links are restored after the installation data is imported, using the
                        // pairs collected while loading remote entities.
                        audioSystem.RestoreRemoteEntityLinks(entityGuidAndUniqueId.First, entityGuidAndUniqueId.Second);
                    }
                );
            }

            //7. Plugins
            string pluginsFolder = System.IO.Path.Combine(statusFolder, AudioSystemImportExportCommon.PLUGINS_SUBFOLDER);

            // Plugins load last for both project and template loads; newGuidsMap and
            // resettedAudioSystem are forwarded unchanged to each LoadPlugin call.
            if (System.IO.Directory.Exists(pluginsFolder))
            {

                ForWithProgress(System.IO.Directory.GetFiles(pluginsFolder),
                    TextKeysArmoniaCommon.LoadingElement,
                    "Plugins", x => LoadPlugin(x, loadingTemplate, newGuidsMap, resettedAudioSystem));
            }

            // Clears the loading message before reporting success.
            IoC.Get<ShowLocalizedSaveStatusMessage>().Invoke(false, false, 100, TextKeysArmoniaCommon.EmptyText.LocalizationSource, TextKeysArmoniaCommon.EmptyText.Key);
            return true;
        }

        private static readonly AutoResetEvent m_autoResetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Running total of entity-load progress, reset per batch in LoadSystemStatusFromFolder and
        /// advanced by every addEntityAsync task.
        /// </summary>
        private static double m_addEntityProgressPercentual;
        /// <summary>
        /// Guards the read-add-write on the total so that concurrent tasks do not lose increments.
        /// </summary>
        private static readonly object m_addEntityProgressLock = new object();

        /// <summary>
        /// Captures the application's main window into outputPath on the UI thread. If there is no
        /// main window, or the capture throws, the method returns without raising an error, so
        /// ExportAudioSystem continues without a fresh preview.
        /// </summary>
        public static void TakeApplicationScreenshot(string outputPath)
        {
            Execute.OnUIThread(() =>
            {
                try
                {
                    Window window = Application.Current?.MainWindow;

                    if (window == null)
                    {
                        return;
                    }

                    ScreenshotManager.Take(window, outputPath, 0.25, 96);
                }
                catch (Exception)
                {

                }
            });
        }
    }
}
