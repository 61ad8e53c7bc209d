/*
 * Converts a running audio system to and from an ArmoniaStatus snapshot. CreateArmoniaStatus
 * gathers project infos, exported Dante data and an installation-system folder. It also collects
 * plugin, feature, entity and remote-entity states on worker tasks, and returns null if any
 * required part cannot be produced. LoadArmoniaStatus replays a snapshot in a fixed order: layout
 * on the UI thread, system infos, features, Dante devices, entities, remote entities, recorded
 * speaker, group and zone links, installation-system data, remote entity links and finally
 * plugins. In template mode entities get new ids, and an old-to-new id map is carried through the
 * later steps so that cross references follow them. Per-step progress goes through the
 * ForWithProgress helpers, which keep going past failing elements and report one overall pass or
 * fail.
 */
using Armonia.Common;
using Armonia.Common.Localization;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using GarsalinSDK.Audio.Common;
using GarsalinSDK.Audio.Common.InstallSys;
using GarsalinSDK.Audio.Entities;
using GarsalinSDK.Audio.Entities.Extensions;
using GarsalinSDK.Audio.Entities.Features;
using GarsalinSDK.Audio.Entities.InstallSys;
using GarsalinSDK.Audio.Entities.Speakers;
using GarsalinSDK.Audio.Entities.Status;
using GarsalinSDK.Audio.Entities.Zones;
using GarsalinSDK.Audio.Projects.Interfaces;
using GarsalinSDK.Audio.Projects.Status;
using GarsalinSDK.Collections.ObjectModel;
using GarsalinSDK.Collections.Threading;
using GarsalinSDK.Controls.Designer;
using GarsalinSDK.Controls.Layout;
using GarsalinSDK.Diagnostics.Logging;
using LogManager = GarsalinSDK.Diagnostics.Logging.LogManager;
using GarsalinSDK.Entities;
using GarsalinSDK.Entities.Extensions;
using GarsalinSDK.Entities.Grouping;
using GarsalinSDK.Extensions;
using GarsalinSDK.Globalization;
using GarsalinSDK.Interfaces;
using GarsalinSDK.IO;
using GarsalinSDK.Plugins;
using GarsalinSDK.Wrapper.Audinate;
using GarsalinSDK.Audio.Entities.Interfaces;
using GarsalinSDK.Audio.Entities.Enums;
using GarsalinSDK.Windows;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Directory = System.IO.Directory;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace Armonia.Model
{
    /// <summary>
    /// Holds only static members; the protected progress helpers can also be reached from derived
    /// classes.
    /// </summary>
    internal class ArmoniaStatusHelper
    {

        /// <summary>
        /// Adds one saved entity to the audio system and reports the outcome as a bool instead of
        /// throwing. A missing model id, a refused add and any exception all give false after a
        /// warning. When newGuid is given, the status object itself is renamed before the add, so
        /// any caller holding the same object sees the new id afterwards.
        /// </summary>
        private static bool addEntity(AudioSystemStatusEntity status, string newGuid, bool loadAsTemplate, AudioSystem audioSystem)
        {
            // Built before the id may be replaced, so every log line for this entity names it by
            // its saved id.
            string entityInfos = $"{status.Name} ({status.Id})";
            LogManager.WriteTrace($"Adding entity {entityInfos}");
            try
            {
                if (status.ModelId == null)
                {
                    LogManager.WriteWarning($"Invalid model id in entity {entityInfos}");
                    return false;
                }
                if (newGuid != null)
                    status.Id = newGuid;
                // Templates are added with StatusOperation.PreLoad, ordinary loads with
                // StatusOperation.Add.
                if (audioSystem.AddEntity(status,
                                           loadAsTemplate ?
                                           StatusOperation.PreLoad :
                                           StatusOperation.Add))
                {
                    LogManager.WriteTrace($"Added entity {entityInfos}");
                    return true;
                }
                else
                {
                    LogManager.WriteWarning($"Failed to add entity {entityInfos}");
                    return false;
                }
            }
            catch (InvalidCastException e)
            {
                // A failed cast and any other exception are handled alike and differ only in the
                // logged text.
                LogManager.WriteWarning(e.GetLogMessage($"Failed to add entity {entityInfos}"));
                return false;
            }
            catch (Exception e)
            {
                LogManager.WriteWarning(e.GetLogMessage($"Exception on add entity {entityInfos}"));
                return false;
            }
        }

        /// <summary>
        /// Captures one entity's save state on a thread-pool task and returns it paired with the
        /// entity id so the caller can key it. An exception is logged and becomes a null status,
        /// which CreateArmoniaStatus treats as a reason to drop the whole snapshot.
        /// </summary>
        private static Task<(string, AudioSystemStatusEntity)> getEntityStatusAsync(IEntity entity)
        {
            return Task.Run(() => {
                AudioSystemStatusEntity status;
                try
                {
                    status = AudioSystem.GetEntityRepresentation(entity, StatusOperation.Save);
                }
                catch (Exception e)
                {
                    e.LogAsError("Exception while getting entity " + entity.GetLogInfos() + " status");
                    status = null;
                }
                return (entity.Id.ToString(), status);
            });
        }

        /// <summary>
        /// Same pattern as the entity version, keyed by the feature id; a throwing feature yields a
        /// null status.
        /// </summary>
        private static Task<(string, BaseStatus)> getFeatureStatusAsync(Feature feature)
        {
            return Task.Run(() => {
                BaseStatus status;
                try
                {
                    status = AudioSystem.GetFeatureRepresentation(feature, StatusOperation.Save);
                }
                catch (Exception e)
                {
                    e.LogAsError("Exception while getting plugin " + feature.Name + " status");
                    status = null;
                }
                return (feature.Id.ToString(), status);
            });
        }

        /// <summary>
        /// A plugin that is not IStatusAware also yields null here, though CreateArmoniaStatus only
        /// passes plugins already filtered to IStatusAware. The key is the guid of the plugin's
        /// token.
        /// </summary>
        private static Task<(string, BaseStatus)> getPluginStatusAsync(Plugin plugin)
        {
            return Task.Run(() => {
                BaseStatus status;
                try
                {
                    status = (plugin as IStatusAware)?.GetStatus(StatusOperation.Save);
                }
                catch (Exception e)
                {
                    e.LogAsError("Exception while getting plugin " + plugin.Token.Name + " status");
                    status = null;
                }
                return (plugin.Token.Guid.ToString(), status);
            });
        }

        /// <summary>
        /// Returns a list because one remote entity wrapper can produce several saved records. The
        /// UniqueId returned beside it is discarded by the caller, which keys each record by its
        /// own EntityGuid.
        /// </summary>
        private static Task<(string, List<AudioSystemStatusRemoteEntity>)> getRemoteEntityStatusAsync(RemoteEntityWrapper remoteEntity)
        {
            return Task.Run(() => {
                List<AudioSystemStatusRemoteEntity> status;
                try
                {
                    status = AudioSystem.GetRemoteEntitiesRepresentation(remoteEntity, StatusOperation.Save);
                }
                catch (Exception e)
                {
                    e.LogAsError("Exception while getting remote entity " + remoteEntity.UniqueId + " status");
                    status = null;
                }
                return (remoteEntity.UniqueId, status);
            });
        }

        /// <summary>
        /// Runs load on each element in list order and publishes percentage progress under
        /// formatKey. A failing or throwing element turns the overall result false but never stops
        /// the loop, so every element gets its turn. An empty list returns true without publishing
        /// any status.
        /// </summary>
        protected static bool ForWithProgress<TElement>(IList<TElement> elements, TextKey formatKey, string elementName, Func<TElement, bool> load)
        {
            int total = elements.Count;
            if (total == 0) return true;

            AudioSystemImportExportCommon.SaveStatus(formatKey, 0, elementName);

            bool elementsLoadedResult = true;

            for(int i = 0; i < total; i++)
            {
                bool result;
                try
                {
                    // Exceptions from load are caught per element, so one bad element cannot end
                    // the run.
                    result = load(elements[i]);
                }
                catch (Exception e) {
                    e.LogAsError($"Exception while loading element {i} for {elementName}");
                    result = false;
                }
                if(!result)
                    elementsLoadedResult = false;

                // Integer percentage of finished elements: with 3 elements this gives 100 / 3 =
                // 33, then 66, then 100, and the final 100 below is then sent a second time.
                int completed = ((i + 1) * 100) / total;
                AudioSystemImportExportCommon.SaveStatus(formatKey, completed, elementName);
            }

            AudioSystemImportExportCommon.SaveStatus(formatKey, 100, elementName);

            return elementsLoadedResult;
        }

        /// <summary>
        /// Same contract as ForWithProgress, but each element is loaded inside its own Task.Run
        /// through SelectAsync, so progress updates follow completion order rather than collection
        /// order. All elements still run, and one false result makes the whole call false.
        /// </summary>
        protected async static Task<bool> ForWithProgressAsync<TElement>(ICollection<TElement> elements, TextKey formatKey, string elementName, Func<TElement, bool> load)
        {
            int total = elements.Count;
            if (total == 0) return true;

            // Counts finished elements across the worker tasks; the write token guards each
            // increment.
            GarsalinSDK.ThreadSafe<int> progress = new GarsalinSDK.ThreadSafe<int>(0);
            AudioSystemImportExportCommon.SaveStatus(formatKey, 0, elementName);

            bool[] results = await elements.SelectAsync(async (TElement x, int index) => {
                return await Task.Run(() => {
                    bool result;
                    try
                    {
                        result = load(x);
                    }
                    catch (Exception e)
                    {
                        e.LogAsError($"Exception while loading element {index} for {elementName}");
                        result = false;
                    }
                    using (var progressLock = progress.Lock.CreateWriteToken())
                    {
                        progressLock.Acquire();
                        progress.Value++;
                    }
                    // Percentage of finished elements, for example 3 of 4 done gives 300 / 4 = 75.
                    int completed = (progress.Value * 100) / total;
                    AudioSystemImportExportCommon.SaveStatus(formatKey, completed, elementName);

                    return result;
                });
            });

            AudioSystemImportExportCommon.SaveStatus(formatKey, 100, elementName);

            // Combined only after every task has finished, so no element is skipped because an
            // earlier one failed.
            return results.All(x => x == true);
        }

        /// <summary>
        /// Shortcut that fixes the progress text to the generic loading message.
        /// </summary>
        protected static bool LoadingWithProgress<TElement>(IList<TElement> elements, string elementName, Func<TElement, bool> load)
        {
            return ForWithProgress(elements, TextKeysArmoniaCommon.LoadingElement, elementName, load);
        }

        /// <summary>
        /// Async counterpart of LoadingWithProgress with the same fixed loading message.
        /// </summary>
        protected static async Task<bool> LoadingWithProgressAsync<TElement>(ICollection<TElement> elements, string elementName, Func<TElement, bool> load)
        {
            return await ForWithProgressAsync(elements, TextKeysArmoniaCommon.LoadingElement, elementName, load);
        }

        /// <summary>
        /// Builds a complete save snapshot or returns null. A failure in the Dante export or the
        /// installation-system export stops the method before any status is collected. After that,
        /// the four collections start together and are awaited one after another, and the first
        /// null status in any of them abandons the snapshot. Exceptions outside the per-item
        /// helpers, such as a duplicate key in the Add calls, are not caught here.
        /// </summary>
        public static async Task<ArmoniaStatus> CreateArmoniaStatus(AudioSystem audioSystem, bool isTemplate, bool isForceLocal)
        {
            //SystemInfo
            AudioSystemInfoStatus systemInfosStatus = GetAudioSystemInfos(isTemplate, isForceLocal);

            // Receives the user-created Dante devices as text, which LoadArmoniaStatus later
            // splits by line to import them again.
            StringBuilder danteManagerData = new StringBuilder();
            if (!DanteApiManager.Instance.ExportUserCreatedToFile(danteManagerData))
            {
                LogManager.WriteError("Error while exporting user created dante devices");
                return null;
            }

            // One snapshot of the entity list serves both the installation-system export and the
            // entity status collection, so both see the same set.
            var entities = audioSystem.Entities.ToList();

            TotalConfigurationStatus installationSysStore = InstallationSystemManager.Instance.GetTotalConfiguration();
            string installationSysPath = null;
            if (installationSysStore != null)
            {
                // The installation-system data is written to a fresh temp folder, and only the
                // folder path travels in the snapshot. With no total configuration the path stays
                // null, and loading then skips that step.
                string installationSysFolder = TempManager.GetUniqueTempFolder();
                if (!InstallationSystemHelper.ExportToFolder(installationSysFolder, installationSysStore, entities))
                {
                    return null;
                }
                installationSysPath = installationSysFolder;
            }

            // All four collections are started here before any is awaited, so they can run while
            // the ArmoniaStatus object is being built. Only active plugins that are both
            // IStatusAware and AudioSuitePlugin are saved.
            var pluginsStatusTask = PluginManager.ActivePlugins.OfType<IStatusAware>().OfType<AudioSuitePlugin>().ToList().SelectAsync(getPluginStatusAsync);
            var features = audioSystem.Features.OfType<IStatusAware>().OfType<Feature>().ToList();
            var featuresStatusTask = features.SelectAsync(getFeatureStatusAsync);
            var entitiesStatusTask = entities.SelectAsync(getEntityStatusAsync);
            var remoteEntities = audioSystem.RemoteEntities.ToList();
            var remoteEntitiesStatusTask = remoteEntities.SelectAsync(getRemoteEntityStatusAsync);

            ArmoniaStatus status = new ArmoniaStatus(systemInfosStatus)
            {
                DanteManagerData = danteManagerData.ToString(),
                InstSysDataPath = installationSysPath,
            };

            // A null status means that item's capture threw, and the partial snapshot is dropped
            // rather than returned with gaps.
            foreach ((string pluginGuid, BaseStatus pluginStatus) in await pluginsStatusTask)
            {
                if (pluginStatus == null)
                    return null;
                status.Plugins.Add(pluginGuid, pluginStatus);
            }
            foreach ((string featureGuid, BaseStatus featureStatus) in await featuresStatusTask)
            {
                if (featureStatus == null)
                    return null;
                status.Features.Add(featureGuid, featureStatus);
            }
            foreach ((string entityGuid, AudioSystemStatusEntity entitiesStatus) in await entitiesStatusTask)
            {
                if (entitiesStatus == null)
                    return null;
                status.Entities.Add(entityGuid, entitiesStatus);
            }

            // Remote entity records are keyed by each record's EntityGuid, not by the wrapper id
            // that came back with the list.
            foreach ((_, List<AudioSystemStatusRemoteEntity> remoteEntitiesStatusList) in await remoteEntitiesStatusTask)
            {
                if (remoteEntitiesStatusList == null)
                    return null;
                foreach (AudioSystemStatusRemoteEntity remoteEntitiesStatus in remoteEntitiesStatusList)
                {
                    status.RemoteEntities.Add(remoteEntitiesStatus.EntityGuid, remoteEntitiesStatus);
                }
            }

            return status;
        }

        /// <summary>
        /// Reads the project identity from the IoC container. Ids are written with format "N" (32
        /// hex digits without hyphens), and LoadArmoniaStatus parses them back with Guid.Parse. A
        /// template or a forced local save is never marked as a cloud project, even when the
        /// current project is one.
        /// </summary>
        public static AudioSystemInfoStatus GetAudioSystemInfos(bool isTemplate, bool isForceLocal)
        {
            IProvideProjectInfos projectInfos = IoC.Get<IProvideProjectInfos>();
            string projectId = projectInfos.ProjectId.ToString("N");
            string projectVersionId = projectInfos.ProjectVersionId.ToString("N");
            return new AudioSystemInfoStatus()
            {
                SystemName = projectInfos.ProjectName,
                ProjectId = projectId,
                ProjectVersionId = projectVersionId,
                IsInstallationMode = IoC.Get<IProvideProjectMode>().ProjectMode == ProjectMode.Installation,
                IsCloudProject = projectInfos.IsCloudProject && !isTemplate && !isForceLocal,
            };
        }

        /// <summary>
        /// Applies a snapshot to the current audio system. It returns false only when the layout
        /// cannot be applied, the installation-system import fails or an exception escapes.
        /// Failures of features, entities, remote entities and plugins are only logged, and the
        /// method still returns true. Later steps use results of earlier ones: mappings come from
        /// loaded entities, link restoration from the remote entity step, and plugins get the id
        /// map.
        /// </summary>
        public static async Task<bool> LoadArmoniaStatus(ArmoniaStatus armoniaStatus, bool loadAsTemplate)
        {
            try
            {
                var audioSystem = IoC.Get<IAudioSystemManagementService>().AudioSystem;
                // Captured before anything is added: true when the system starts with no entities.
                // It is passed to template preparation and to every plugin status load.
                bool resetAudioSystem = !audioSystem.Entities.Any();

                #region Import SystemInfo (after create audio system)
                AudioSystemInfoStatus systemInfo = armoniaStatus.SystemInfo;
                #endregion

                #region Layout
                // Maps saved entity ids to new ids in template mode. The layout deserializer fills
                // it when layout data exists; otherwise entity loading fills it one entity at a
                // time. guidsAlreadyChanged tells the entity step which of the two sources was
                // used.
                GarsalinSDK.Collections.Threading.ThreadSafeDictionary<string, string> newGuidsMap = null;
                bool guidsAlreadyChanged = false;
                if (!string.IsNullOrWhiteSpace(armoniaStatus.LayoutData))
                {
                    LogManager.WriteTrace("LoadArmoniaStatus: Loading layout data");
                    AudioSystemImportExportCommon.SaveStatusLoading("Layout Data");
                    bool layoutLoaded = false;
                    // The layout and visual tree work runs on the UI thread, and layoutLoaded is
                    // checked right after this call returns, so the action must have finished by
                    // then.
                    Execute.OnUIThread(() =>
                    {
                        try
                        {
                            using (StringReader stringReader = new StringReader(armoniaStatus.LayoutData))
                            using (XmlReader xmlReader = XmlReader.Create(stringReader))
                            {
                                if (loadAsTemplate)
                                {
                                    // Only the first active plugin that can both load templates
                                    // and manage rooms prepares the template. Its saved status is
                                    // looked up by the guid of its plugin token.
                                    ICanLoadTemplate canWritePlugin = PluginManager.ActivePlugins.OfType<AudioSuitePlugin>().FirstOrDefault(x => x is ICanLoadTemplate && x is IManageRooms) as ICanLoadTemplate;
                                    var status = armoniaStatus.Plugins.GetValueOrDefault(canWritePlugin?.Plugin.Token.Guid.ToString() ?? string.Empty);
                                    if (status != null)
                                    {
                                        canWritePlugin.PrepareStatus(new Dictionary<string, string>(), status, resetAudioSystem);
                                    }
                                    // The workspace is shown so that its DesignerBox controls can
                                    // be found in the view and measured.
                                    var workspace = IoC.Get<IWorkspace>();
                                    workspace.Show();
                                    var designerBoxes = VisualTreeHelper.FindChildren<DesignerBox>(((IViewAware)workspace).GetView() as DependencyObject);
                                    Dictionary<string, double> controlsWidths = new Dictionary<string, double>();
                                    // Each box's width is stored under its Tag, starting at 0. A
                                    // second box with the same tag makes Add throw, and the catch
                                    // below then fails the whole layout load.
                                    foreach (DesignerBox designerBox in designerBoxes)
                                    {
                                        string tag = designerBox.Tag.ToString() ?? string.Empty;
                                        controlsWidths.Add(tag, 0);

                                        double offsetX = 0;

                                        // When the saved plugin status shows more than one room
                                        // for an amplifier or speaker box, that box is not
                                        // measured and keeps width 0; the later boxes still are.
                                        if (status != null &&
                                            ((
                                                tag.Equals("amplifier") &&
                                                status.Registry.TryGetValue("AmpliRooms", out BaseStatus ampliRooms) &&
                                                ampliRooms != null &&
                                                ampliRooms.Registry.TryGetValue("roomsCount", out int ampliRoomsCount) &&
                                                ampliRoomsCount > 1
                                            )
                                            ||
                                            (
                                                tag.Equals("speaker") &&
                                                status.Registry.TryGetValue("SpeakerRooms", out BaseStatus speakerRooms) &&
                                                speakerRooms != null &&
                                                speakerRooms.Registry.TryGetValue("roomsCount", out int speakerRoomsCount) &&
                                                speakerRoomsCount > 1
                                            )))
                                            continue;

                                        // A box's width becomes the furthest right edge of its
                                        // controls plus 10: a control 120 wide at x 30 gives 30 +
                                        // 120 + 10 = 160. A control whose position cannot be read
                                        // is treated as sitting at x 0.
                                        foreach (var item in designerBox.Items)
                                        {
                                            if (item is Control control)
                                            {
                                                double x;
                                                try
                                                {
                                                    x = designerBox.GetElementPosition(control, new Point(0, 0)).X;
                                                }
                                                catch (Exception ex)
                                                {
                                                    LogManager.WriteError(ex.GetLogMessage("Error on template position get: "));
                                                    x = 0;
                                                }
                                                offsetX = Math.Min(offsetX, x);
                                                controlsWidths[tag] = Math.Max(controlsWidths[tag], control.ActualWidth + x + 10);
                                            }
                                        }
                                    }

                                    // The measured widths drive the id-changing layout load. It
                                    // returns the old-to-new id map used for entities, mappings
                                    // and plugins below.
                                    newGuidsMap = new ThreadSafeDictionary<string, string>(LayoutManager.DeserializeChangingLayoutIds(xmlReader, controlsWidths));
                                    guidsAlreadyChanged = true;
                                }
                                else
                                {
                                    // Outside template mode the layout is read as saved, with ids
                                    // unchanged.
                                    LayoutManager.Deserialize(xmlReader);
                                }
                                layoutLoaded = true;
                            }
                        }
                        catch (Exception e)
                        {
                            e.LogAsError("Exception while importing audio system layout");
                            layoutLoaded = false;
                        }
                    });
                    // Stops the load at once: no system infos, entities or plugins are applied
                    // when the layout failed.
                    if (!layoutLoaded)
                    {
                        LogManager.WriteError("An error occured while applying the layout data");
                        return false;
                    }
                    LogManager.WriteTrace("LoadArmoniaStatus: Layout data loaded");
                }
                else
                {
                    LogManager.WriteWarning("LoadArmoniaStatus: no layout data to load");
                }
                #endregion
                // Discovery runs only for an ordinary load, never for a template.
                if (!loadAsTemplate)
                    audioSystem.CommunicationManager.Discovery();

                LogManager.WriteTrace("LoadArmoniaStatus: Loading system infos");
                AudioSystemImportExportCommon.SaveStatusLoading("System infos");
                audioSystem.Name = armoniaStatus.SystemInfo.SystemName;
                if (!loadAsTemplate)
                {
                    // A malformed ProjectId throws, and the outer catch then ends the load with
                    // false. An empty ProjectVersionId is replaced by a fresh guid.
                    Guid projectId = Guid.Parse(systemInfo.ProjectId);
                    Guid projectVersionId = string.IsNullOrWhiteSpace(systemInfo.ProjectVersionId) ? Guid.NewGuid() : Guid.Parse(systemInfo.ProjectVersionId);

                    // Project mode is taken from the snapshot in both branches; the
                    // installation-system import further down checks it.
                    IoC.Get<IProvideProjectMode>().ProjectMode = systemInfo.IsInstallationMode ? ProjectMode.Installation : ProjectMode.Standard;
                    bool isCloudProject = systemInfo.IsCloudProject;
                    // A cloud project keeps its current project name; only a local project takes
                    // the saved system name.
                    if (!isCloudProject)
                        IoC.Get<IAudioSystemManagementService>().ProjectName = armoniaStatus.SystemInfo.SystemName;
                    IoC.Get<IAudioSystemManagementService>().SetProjectId(projectId);
                    IoC.Get<IAudioSystemManagementService>().SetProjectVersionId(projectVersionId);
                    IoC.Get<IAudioSystemManagementService>().SetIsCloudProject(isCloudProject);
                }
                else
                {
                    IoC.Get<IProvideProjectMode>().ProjectMode = systemInfo.IsInstallationMode ? ProjectMode.Installation : ProjectMode.Standard;
                }
                LogManager.WriteTrace("LoadArmoniaStatus: System infos loaded");
                if (!loadAsTemplate)
                {
                    #region Import Features
                    LogManager.WriteTrace("LoadArmoniaStatus: Loading features");
                    // Features are applied only for ordinary loads, each from its saved state. A
                    // failure is logged without stopping the load.
                    bool allFeaturesLoaded = await LoadingWithProgressAsync(armoniaStatus.Features, "Features", data => audioSystem.SetFeatureStatus(data.Value, loadAsTemplate));
                    if (!allFeaturesLoaded)
                    {
                        LogManager.WriteError("LoadArmoniaStatus: Features load failed");
                    }
                    else
                    {
                        LogManager.WriteTrace("LoadArmoniaStatus: Features loaded");
                    }
                    #endregion
                }
                #region Import DanteManager
                AudioSystemImportExportCommon.SaveStatusLoading("Aoip devices");
                LogManager.WriteTrace("LoadArmoniaStatus: Loading dante devices");
                // An ordinary load first clears the existing user-created Dante flows and devices;
                // a template adds its devices to those already present.
                if (!loadAsTemplate)
                    DanteApiManager.Instance.ClearAllUserCreatedFlowsAndDevices();
                // The stored text is passed to the importer split into lines; an import error is
                // logged and loading continues.
                if (!string.IsNullOrEmpty(armoniaStatus.DanteManagerData))
                    if (!DanteApiManager.Instance.ImportUserCreatedFromFile(armoniaStatus.DanteManagerData.Split(Environment.NewLine)))
                        LogManager.WriteError("LoadArmoniaStatus: Error while loading user created dante devices");
                LogManager.WriteTrace("LoadArmoniaStatus: Dante devices loaded");
                #endregion

                // Template without layout data: new ids are created per entity below instead of
                // coming from the layout.
                if (loadAsTemplate && !guidsAlreadyChanged)
                {
                    newGuidsMap = new ThreadSafeDictionary<string, string>();
                }

                LogManager.WriteWarning("LoadArmoniaStatus: loading entities");
                // Both lists are filled from worker tasks, hence the thread-safe types.
                // loadedEntities feeds the mapping step and failedEntities the error message.
                var failedEntities = new ThreadSafeList<AudioSystemStatusEntity>();
                var loadedEntities = new ThreadSafeList<AudioSystemStatusEntity>();

                // Each entry's key is the saved entity id. In template mode it is replaced either
                // by the id the layout assigned or by a new guid recorded in the map, so later
                // steps can translate references to it. In an ordinary load the saved id is kept.
                bool entitiesLoaded = await LoadingWithProgressAsync(armoniaStatus.Entities, "Entities", data => {
                    string key = data.Key;
                    string optionalNewGuid;
                    if (loadAsTemplate)
                    {
                        if (newGuidsMap != null)
                        {
                            if (guidsAlreadyChanged)
                            {
                                optionalNewGuid = newGuidsMap[key];
                            }
                            else
                            {
                                newGuidsMap[key] = optionalNewGuid = Guid.NewGuid().ToString();
                            }
                        }
                        else
                        {
                            optionalNewGuid = null;
                        }
                    }
                    else
                    {
                        optionalNewGuid = null;
                    }

                    // addEntity writes any new id into data.Value itself, so the same object in
                    // loadedEntities carries the new id from here on.
                    if (addEntity(data.Value, optionalNewGuid, loadAsTemplate, audioSystem))
                    {
                        loadedEntities.Add(data.Value);
                        return true;
                    }
                    else
                    {
                        failedEntities.Add(data.Value);
                        return false;
                    }
                });
                if (!entitiesLoaded)
                {
                    // The message box appears only when at least one failed entity has a non-blank
                    // name; the load carries on either way.
                    string badEntities = string.Join(", ", failedEntities.Select(x => x.Name));
                    LogManager.WriteError($"LoadArmoniaStatus: Error while loading entities: {badEntities}");
                    if (!string.IsNullOrWhiteSpace(badEntities))
                    {
                        string message = string.Format(CultureInfo.CurrentCulture, TextKeysArmoniaCommon.LoadSystemStatusFailsFormat.GetString(), badEntities);
                        string title = TextKeysArmoniaCommon.LoadSystemStatusFailsTitle.GetString();
                        IoC.Get<GarsalinSDK.MVVM.Windows.ShowMessageBox>().Invoke(message, title, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                    }
                }
                else
                    LogManager.WriteWarning("LoadArmoniaStatus: Entities loaded");
                #region Entities mappings generation
                LogManager.WriteTrace("LoadSystemFromFolder: Generating entities mappings");
                AudioSystemImportExportCommon.SaveStatusLoading("Entities mapping");
                var groupsMapping = new Dictionary<string, List<GarsalinSDK.Pair<string, string>>>();
                var zonesMapping = new Dictionary<string, List<GarsalinSDK.Pair<string, string>>>();
                var speakersMapping = new Dictionary<string, List<GarsalinSDK.Pair<string, string>>>();
                var subZonesMapping = new Dictionary<string, List<GarsalinSDK.Pair<string, string>>>();
                // Every reference held by a loaded entity is translated to the new ids before it
                // is filed under the entity's id. This lets the restore step match the ids of the
                // entities now in the system.
                foreach (AudioSystemStatusEntity entityStatus in loadedEntities)
                {
                    List<GarsalinSDK.Pair<string, string>> entityGroupsList = entityStatus.Groups;
                    List<GarsalinSDK.Pair<string, string>> entitySpeakersList = entityStatus.Speakers;
                    List<GarsalinSDK.Pair<string, string>> entityZonesList = entityStatus.Zones;
                    List<GarsalinSDK.Pair<string, string>> entitySubzonesList = entityStatus.SubZones;
                    if (loadAsTemplate && newGuidsMap != null)
                    {
                        // Group entries hold an entity id in First.
                        foreach (var entityGroup in entityGroupsList)
                            entityGroup.First = newGuidsMap[entityGroup.First];
                        foreach (var entitySpeaker in entitySpeakersList)
                        {
                            // Speaker entries hold an entity id and an index joined by '_' in
                            // Second. Only the id part is remapped: 'A_2' with A mapped to B
                            // becomes 'B_2'.
                            var entityGuidAndIndex = entitySpeaker.Second.Split('_');
                            entitySpeaker.Second = newGuidsMap[entityGuidAndIndex[0]] + "_" + entityGuidAndIndex[1];
                        }
                        if (entityZonesList != null)
                            foreach (var entityZone in entityZonesList)
                                entityZone.First = newGuidsMap[entityZone.First];
                        if (entitySubzonesList != null)
                            foreach (var entitySubzone in entitySubzonesList)
                            {
                                // Subzone entries hold two parts joined by '_' in First. The first
                                // part is kept and the second, an entity id, is remapped: 'X_A'
                                // with A mapped to B becomes 'X_B'.
                                string[] subzoneGuids = entitySubzone.First.Split('_');
                                entitySubzone.First = subzoneGuids[0] + "_" + newGuidsMap[subzoneGuids[1]];
                            }

                        // A live entity that needs template adjustments is found by the status Id,
                        // which already holds its new id. It then receives its saved state and the
                        // full id map.
                        IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<IRequireTemplateAdjustments>().FirstOrDefault(e => e.Id.ToString() == entityStatus.Id)?.HandleTemplatePostOperation(entityStatus.Status, newGuidsMap);
                    }

                    // Zone and subzone lists may be null and are then left out, while group and
                    // speaker lists are always filed. A duplicate entity id makes Add throw, which
                    // ends the load with false.
                    if (entityZonesList != null)
                        zonesMapping.Add(entityStatus.Id, entityZonesList);
                    if (entitySubzonesList != null)
                        subZonesMapping.Add(entityStatus.Id, entitySubzonesList);
                    groupsMapping.Add(entityStatus.Id, entityGroupsList);
                    speakersMapping.Add(entityStatus.Id, entitySpeakersList);
                }
                LogManager.WriteTrace("LoadSystemFromFolder: Entities Mappings generated");
                #endregion
                #region Import RemoteEntities
                // Pairs of entity guid and unique id collected while adding remote entities; their
                // links are restored after the installation-system import.
                var remoteEntityGuidsAndUniqueIds = new ThreadSafeList<GarsalinSDK.Pair<string, string>>();
                if (!loadAsTemplate)
                {
                    LogManager.WriteTrace("LoadSystemFromFolder: Loading RemoteEntities");
                    // Remote entities are skipped for templates. A record without a link id fails
                    // and is not added. Every other record is passed to the communication manager
                    // and counts as loaded, since its result is not checked.
                    var remoteEntitiesLoaded = await LoadingWithProgressAsync(armoniaStatus.RemoteEntities, "Remote Entities", data =>
                    {
                        var remoteEntityStatus = data.Value;
                        if (string.IsNullOrEmpty(remoteEntityStatus.LinkId))
                        {
                            LogManager.WriteError($"LoadSystemFromFolder: Missing link id for remote entity {remoteEntityStatus.UniqueId}");
                            return false;
                        }

                        // Only records that name an entity are queued for link restoration.
                        if (!string.IsNullOrEmpty(remoteEntityStatus.EntityGuid))
                        {
                            remoteEntityGuidsAndUniqueIds.Add(new GarsalinSDK.Pair<string, string>(remoteEntityStatus.EntityGuid, remoteEntityStatus.UniqueId));
                        }

                        audioSystem.CommunicationManager.TryAddRemoteEntity(
                            remoteEntityStatus.CommunicationId,
                            remoteEntityStatus.UniqueId,
                            remoteEntityStatus.ProtocolId,
                            remoteEntityStatus.ModelId,
                            Utilities.GetRoleInfo(remoteEntityStatus.UniqueId),
                            remoteEntityStatus.TryGetSerial(),
                            remoteEntityStatus.EasySwapId,
                            Guid.Empty);

                        return true;
                    });
                    if (!remoteEntitiesLoaded)
                    {
                        LogManager.WriteError("LoadArmoniaStatus: Error while loading remote entities");
                    }
                    else
                    {
                        LogManager.WriteTrace("LoadSystemFromFolder: RemoteEntities loaded");
                    }
                }
                #endregion
                #region Restore mappings
                LogManager.WriteTrace("LoadSystemFromFolder: restore mappings started");

                // Speakers, groups and zones are restored from the mappings filed above by
                // matching each live entity's id, and entities without a mapping are left alone.
                // Groups are relinked and notified before zones are restored, and zone relinking
                // runs last.
                LoadingWithProgress(audioSystem.Entities.OfType<ISpeaker>().ToList(), "Speakers", speaker =>
                {
                    if (speakersMapping.ContainsKey(speaker.Id.ToString()))
                    {
                        audioSystem.RestoreSpeaker(speaker, speakersMapping[speaker.Id.ToString()]);
                    }
                    // Every lambda in this region returns true and the helper results are ignored,
                    // so only an exception here can end the load.
                    return true;
                });

                var groups = audioSystem.Entities.OfType<IGroup>().ToList();
                LoadingWithProgress(groups, "Groups", group =>
                {
                    if (groupsMapping.ContainsKey(group.Id.ToString()))
                    {
                        audioSystem.RestoreGroup(group, groupsMapping[group.Id.ToString()]);
                    }
                    return true;
                });
                LoadingWithProgress(audioSystem.Entities.OfType<INeedRelinkGroup>().ToList(), "Entity Groups", entity => {
                    entity.RelinkGroups();
                    return true;
                });
                // Each group is notified once all group links, including those held by
                // INeedRelinkGroup entities, have been restored.
                foreach (var group in groups)
                    group.OnLinkRestored();

                LoadingWithProgress(audioSystem.Entities.OfType<IZone>().ToList(), "Zones", zone =>
                {
                    var zoneIdString = zone.Id.ToString();
                    if (zonesMapping.TryGetValue(zoneIdString, out var zoneList))
                    {
                        audioSystem.RestoreZone(zone, zoneList);
                    }
                    // The same zone id may also have subzone data, and both are applied.
                    if (subZonesMapping.TryGetValue(zoneIdString, out zoneList))
                    {
                        audioSystem.RestoreSubZones(zone, zoneList);
                    }
                    return true;
                });
                LoadingWithProgress(audioSystem.Entities.OfType<INeedRelinkZone>().ToList(), "Entity Zones", entity => {
                    entity.RelinkZones();
                    return true;
                });
                LogManager.WriteTrace("LoadSystemFromFolder: restore mappings completed");
                #endregion

                #region Import InstSysInfo
                // Skipped for templates and when the saved folder does not exist, which includes a
                // null path. Project info is imported whenever the folder exists. The full import
                // runs only in installation mode, as set from the snapshot above, and its failure
                // aborts the load with false.
                if (!loadAsTemplate && Directory.Exists(armoniaStatus.InstSysDataPath))
                {
                    InstallationSystemHelper.ImportProjectInfoFromFolder(armoniaStatus.InstSysDataPath);

                    if (IoC.Get<IProvideProjectMode>().ProjectMode == ProjectMode.Installation)
                    {
                        AudioSystemImportExportCommon.SaveStatusLoading("Installation Sys.");
                        if (!InstallationSystemHelper.ImportFromFolder(armoniaStatus.InstSysDataPath))
                            return false;
                    }
                }
                #endregion
                #region Import RemoteEntities Links
                if (!loadAsTemplate)
                {
                    LogManager.WriteTrace("LoadSystemFromFolder: Loading remote entities links");
                    // Restores the link for each queued pair; failures are logged and do not stop
                    // the load.
                    var remoteEntitiesLinksLoaded = await LoadingWithProgressAsync(remoteEntityGuidsAndUniqueIds, "Remote Entities Links", entityGuidAndUniqueId =>
                    {
                        return audioSystem.RestoreRemoteEntityLinks(entityGuidAndUniqueId.First, entityGuidAndUniqueId.Second);
                    });
                    if (!remoteEntitiesLinksLoaded)
                    {
                        LogManager.WriteError("LoadArmoniaStatus: Error while loading remote entity links");
                    }
                    else
                    {
                        LogManager.WriteTrace("LoadSystemFromFolder: Remote entities links loaded");
                    }
                }
                #endregion
                #region Import Plugins
                LogManager.WriteTrace("LoadSystemFromFolder: Loading plugins");
                // Plugins load last and receive the id map and the empty-system flag. The map is
                // null in an ordinary load and holds the translated ids in template mode.
                var pluginsLoaded = await LoadingWithProgressAsync(armoniaStatus.Plugins, "Plugins", data =>
                {
                    return AudioSystemImportExportCommon.SetPluginStatus(data.Value, loadAsTemplate, newGuidsMap, resetAudioSystem);
                });
                if (!pluginsLoaded)
                {
                    LogManager.WriteError("LoadArmoniaStatus: Error while loading plugins");
                }
                else
                {
                    LogManager.WriteTrace("LoadSystemFromFolder: Plugins loaded");
                }
                #endregion

                return true;
            }
            catch (Exception e)
            {
                e.LogAsError("Exception while loading armonia status");
                return false;
            }
            finally
            {
                // Clears the published progress on success, failure and exception alike.
                AudioSystemImportExportCommon.SaveStatusEmpty();
            }
        }
    }
}
