/*
 * Tracks one application-wide system mode (Offline, Emulation or Deployed) and project mode, and
 * runs the switches between system modes. TrySetSystemMode is the entry point. It validates the
 * project, asks about unsaved changes and about a copy of this project already running on the
 * network, then calls DeactivateSystemMode for the old mode and ActivateSystemMode for the new
 * one. If activation fails it activates the old mode again. Init must run once first: it activates
 * Offline and then follows the installation system manager's IsDeployed flag. While a change runs,
 * a guard field holds its target so that overlapping changes are refused.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using Armonia.Common.Localization;
using Armonia.UI.ViewModels.SysMode;
using Caliburn.Micro;
using GarsalinSDK.Audio.Common.Equalizers.Interfaces;
using GarsalinSDK.Audio.Common.InstallSys.Commands;
using GarsalinSDK.Audio.Common.InstallSys.Discovery;
using GarsalinSDK.Audio.Common.InstallSys.Statuses;
using GarsalinSDK.Audio.Common.Interfaces;
using GarsalinSDK.Audio.Common.Localization;
using GarsalinSDK.Audio.Entities;
using GarsalinSDK.Audio.Entities.Enums;
using GarsalinSDK.Audio.Entities.InstallSys;
using GarsalinSDK.Audio.Entities.InstallSys.Enums;
using GarsalinSDK.Audio.Entities.InstallSys.Interfaces;
using GarsalinSDK.Audio.Entities.Interfaces;
using GarsalinSDK.Audio.Entities.PhysicalEntities;
using GarsalinSDK.Audio.Entities.Scenes;
using GarsalinSDK.Audio.Entities.SourceEntities;
using GarsalinSDK.Audio.Entities.Speakers;
using GarsalinSDK.Audio.Entities.Zones;
using GarsalinSDK.Audio.Entities.Zones.SubZones;
using GarsalinSDK.Audio.Projects.Interfaces;
using GarsalinSDK.Collections.LinqOverrides;
using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.Entities;
using GarsalinSDK.Entities.Enums;
using GarsalinSDK.Events;
using GarsalinSDK.Extensions;
using GarsalinSDK.Globalization;
using GarsalinSDK.Globalization.Extensions;
using GarsalinSDK.Images;
using GarsalinSDK.Interfaces;
using GarsalinSDK.MVVM;
using GarsalinSDK.MVVM.CardedMessageBox;
using GarsalinSDK.MVVM.Enums;
using GarsalinSDK.MVVM.Interfaces;
using GarsalinSDK.MVVM.Windows;
using GarsalinSDK.MVVM.Windows.CardedMessageBox;
using GarsalinSDK.MVVM.Windows.Extensions;
using GarsalinSDK.MVVM.Windows.Interfaces;
using GarsalinSDK.Network;
using GarsalinSDK.Network.Abstraction;
using GarsalinSDK.Plugins;
using LogManager = GarsalinSDK.Diagnostics.Logging.LogManager;

namespace Armonia.Model;

/// <summary>
/// Singleton reached only through Instance. The private constructor means every caller shares the
/// same modes, events and in-progress guard. PropertyChangedBase notifications are raised for
/// ProjectMode and SystemMode so that bound views refresh. The SystemModeChanged event is raised
/// separately by ActivateSystemMode.
/// </summary>
public class SystemModeManager : PropertyChangedBase, IProvideSystemMode, IProvideProjectMode
{
    /// <summary>
    /// Result of reading the deployed configuration. When IsServerConfig is true, Config came from
    /// a single server device. Otherwise Config is the merge of each amplifier's configuration, and
    /// SourceConfigs keeps the per-device originals that LayoutEquals matches one by one.
    /// </summary>
    public class LayoutConfig
    {
        public bool IsServerConfig { get; }
        public ConfigurationStatus Config { get; }
        /// <summary>
        /// Null when the config came from a server, because GetLayoutConfig passes null in that
        /// case. LayoutEquals checks for null or empty before using it.
        /// </summary>
        public IReadOnlyList<ConfigurationStatus> SourceConfigs { get; }

        public LayoutConfig(bool isServerConfig, ConfigurationStatus config, IReadOnlyList<ConfigurationStatus>? sourceConfigs = null)
        {
            IsServerConfig = isServerConfig;
            Config = config;
            SourceConfigs = sourceConfigs;
        }
    }

    /// <summary>
    /// Result tags carried by the carded message box choices. TrySetSystemMode compares
    /// question.Result against them to choose between importing the deployed config (Read) and
    /// overwriting it with the local project (Send).
    /// </summary>
    private const string READ_ACTION = "Read";
    private const string SEND_ACTION = "Send";

    /// <summary>
    /// Created on the first access to Instance and reused afterwards.
    /// </summary>
    private static SystemModeManager? m_instance;

    /// <summary>
    /// Set at the start of Init, so a second call throws even if the first one failed part way.
    /// </summary>
    private bool m_initialized;
    private ProjectMode m_projectMode;
    private SystemMode m_systemMode;
    /// <summary>
    /// Holds the target mode while TrySetSystemMode runs and is reset to null in its finally block.
    /// While it is non-null, any further TrySetSystemMode call returns false at once, and
    /// WhatIsChangingTo reports the target.
    /// </summary>
    private SystemMode? m_isChangingSysMode;

    public event EventHandler<EventArgsWrapper<SystemMode>>? SystemModeChanged;
    public event EventHandler<EventArgsWrapper<ProjectMode>>? ProjectModeChanged;
    /// <summary>
    /// Raised before ProjectMode changes. A handler that sets Cancel on the shared args object
    /// keeps the old mode.
    /// </summary>
    public event EventHandler<CancellableEventArgsWrapper<ProjectMode>>? ProjectModeChanging;

    public ProjectMode ProjectMode
    {
        get => m_projectMode;
        // Order matters: the cancellable Changing event runs first, then the field is stored, then
        // the Changed event and the property notification follow. A cancel leaves the field
        // untouched and raises neither notification. Assigning the current value does nothing, so
        // not even the Changing event is raised.
        set
        {
            if (m_projectMode == value)
                return;

            if (!RiseProjectModeChanging(value))
                return;

            m_projectMode = value;
            RiseProjectModeChanged(value);
            NotifyOfPropertyChange(nameof(ProjectMode));
        }
    }

    public SystemMode SystemMode
    {
        get => m_systemMode;
        // Only ActivateSystemMode assigns this property. The setter raises only the property
        // notification; ActivateSystemMode raises SystemModeChanged right after the assignment.
        private set
        {
            if (m_systemMode == value)
                return;

            m_systemMode = value;
            NotifyOfPropertyChange(nameof(SystemMode));
        }
    }

    public bool SyncOnStartup { get; set; }

    /// <summary>
    /// The ??= creates the manager on first use; every later access returns the same object.
    /// </summary>
    public static SystemModeManager Instance => m_instance ??= new SystemModeManager();

    private SystemModeManager()
    {
    }

    /// <summary>
    /// Keeps SystemMode in step with the installation system manager's IsDeployed flag. Init
    /// subscribes this handler after its first activation. If the system is deployed under another
    /// mode, the handler tries Deployed; if it is no longer deployed while in Deployed, it falls
    /// back to Emulation. It is async void because it is an event handler. The result of
    /// TrySetSystemMode is ignored, so a refused or failed change leaves the mode as it was. A
    /// refusal happens, for example, while another change is already running.
    /// </summary>
    private async void InstallationSystemManager_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // A null args object, or any property name other than IsDeployed, is ignored.
        if (e is not { PropertyName: "IsDeployed" })
            return;

        if (InstallationSystemManager.Instance.IsDeployed)
        {
            if (SystemMode != SystemMode.Deployed)
            {
                LogManager.WriteInformation($"The system is deployed but SystemMode is set to {SystemMode}. Trying to set it to deployed.");
                // ConfigureAwait(true) resumes on the captured context, so any code after the
                // await runs where the event was raised.
                await TrySetSystemMode(SystemMode.Deployed).ConfigureAwait(true);
            }
        }
        else
        {
            if (SystemMode == SystemMode.Deployed)
            {
                LogManager.WriteInformation("The system is not deployed but SystemMode is set to Deployed. Trying to set it to emulation.");
                await TrySetSystemMode(SystemMode.Emulation).ConfigureAwait(true);
            }
        }
    }

    /// <summary>
    /// Attached only while Offline mode is being activated or is active: ActivateSystemMode adds it
    /// and DeactivateSystemMode removes it. Entities added during that time get their communication
    /// link paused, matching the entities that pauseAllEntities already paused.
    /// </summary>
    private void audio_EntityAdded(object? sender, EntityAddedEventArgs e)
    {
        if (SystemMode == SystemMode.Offline)
        {
            // Only RemoteableEntity instances have a link to pause. Any other added entity is left
            // alone.
            if (e.Entity is RemoteableEntity remoteable)
            {
                remoteable.PauseCommunicationLink();
            }
        }
    }

    /// <summary>
    /// Called after a successful switch away from Deployed. It asks every source entity to restore
    /// its shared channel patching. The entity list is copied with ToList first, so the loop walks
    /// a fixed snapshot of the entities.
    /// </summary>
    private void ensureSourcesSharing()
    {
        var sources = IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<ISourceEntity>().ToList();

        foreach (var source in sources)
        {
            source.EnsureSharedChannelsPatching();
        }
    }

    /// <summary>
    /// Resets the live state of each zone but keeps its scene. This runs after leaving Deployed, or
    /// after a failed attempt to reach it. First each zone's install-system scene status is
    /// captured. Then its active sources by priority are cleared, its equalizer is reset, its gain
    /// is set to -60.0 and its mute is switched on. After that, the patching of every zoneable
    /// entity is cleared, and finally each captured scene status is written back. The capture has
    /// to come before the clearing, or the status written back would already hold the cleared
    /// values.
    /// </summary>
    private void ensureZonesParameters()
    {
        var system = IoC.Get<IAudioPluginHost>().AudioSystem;
        var zones = system.Entities.OfType<IZone>().ToList();
        var toRestore = new Dictionary<IZone, ZoneSceneStatus>();

        foreach (var zone in zones)
        {
            var restore = zone.GetInstallSysSceneStatus();
            toRestore[zone] = restore;

            // Every priority slot from 0 to Count-1 is set to null. Count is read again on each
            // pass.
            for (var i = 0; i < zone.ActiveSourceByPriority.Count; i++)
            {
                zone.SetActiveSourceByPriority(null, i);
            }

            zone.Equalizer.Reset();
            zone.ProvideGain.EditableState = -60.0;
            zone.ProvideMute.EditableState = true;
        }

        // Patching is cleared for every IZoneableEntity, not just for zones, and only after all
        // zones are done.
        var zoneableEntities = system.Entities.OfType<IZoneableEntity>().ToList();

        foreach (var entity in zoneableEntities)
        {
            entity.ClearActiveSourcesPatching();
        }

        // The restore runs after every clearing step, so none of those steps can undo the restored
        // values.
        foreach (var kv in toRestore)
        {
            kv.Key.SetInstallSysSceneStatus(kv.Value);
        }
    }

    /// <summary>
    /// Neutralises, in place, the scene values that configured event handlers can change at
    /// runtime. Two scenes can then be compared without differing merely because an event fired.
    /// The SceneStatus passed in is modified, and the same object is returned; that is why
    /// TrySetSystemMode passes a clone of the local scene. Each action's StaticParams hold target
    /// ids as strings, which are matched against ZoneId, SubZoneId or SourceId through ToString. A
    /// param with no matching id is skipped.
    /// </summary>
    private SceneStatus ignoreHandledValues(SceneStatus original, ConfigurationStatus configuration)
    {
        // The scene's Index is always cleared, so it plays no part when two neutralised scenes are
        // compared with IsEqual.
        original.Index = 0;

        foreach (var eventHandler in configuration.Handlers)
        {
            foreach (var action in eventHandler.Actions)
            {
                switch (action.Type)
                {
                    // EnableMute actions target sub-zones. The matched sub-zone's gain is set to
                    // 0.0, and its mute is not touched.
                    case EventHandlerStatus.EventActionStatus.ActionType.EnableMute:
                        foreach (var param in action.StaticParams)
                        {
                            // The comparison is a string comparison with SubZoneId.ToString(), so
                            // a param only matches if it uses that exact text form.
                            var subZone = original.SubZones.FirstOrDefault(x => x.SubZoneId.ToString() == param);

                            if (subZone is not null)
                            {
                                subZone.Gain = 0.0;
                            }
                        }

                        break;

                    // These three action types share one lookup by zone id, then branch again on
                    // the type for the field they neutralise.
                    case EventHandlerStatus.EventActionStatus.ActionType.ActivateSource:
                    case EventHandlerStatus.EventActionStatus.ActionType.DecreaseZoneGain:
                    case EventHandlerStatus.EventActionStatus.ActionType.ToggleMuteZone:
                        foreach (var param in action.StaticParams)
                        {
                            var zone = original.Zones.FirstOrDefault(x => x.ZoneId.ToString() == param);

                            if (zone is not null)
                            {
                                switch (action.Type)
                                {
                                    case EventHandlerStatus.EventActionStatus.ActionType.ActivateSource:
                                        // ActivateSource now modifies ActiveSourceByPriority, I take the highest priority element
                                        if (zone.ActiveSourceByPriority is not null)
                                        {
                                            // Slot 0, the highest priority, is cleared, and
                                            // ActiveSource becomes the last non-zero slot left.
                                            // Example: priorities [5, 3, 0] become [0, 3, 0], so
                                            // ActiveSource is 3. Priorities [5, 0, 0] become all
                                            // zeros, and LastOrDefault gives 0.
                                            zone.ActiveSourceByPriority[0] = 0;
                                            zone.ActiveSource = zone.ActiveSourceByPriority.LastOrDefault(x => x != 0);
                                        }
                                        else
                                        {
                                            // Without a priority list, the active source is simply
                                            // set to 0.
                                            zone.ActiveSource = 0;
                                        }

                                        break;

                                    case EventHandlerStatus.EventActionStatus.ActionType.DecreaseZoneGain:
                                        // DecreaseZoneGain neutralises the zone gain to 0.0, and
                                        // ToggleMuteZone below forces mute off. This way a scene
                                        // is compared as if neither action had fired.
                                        zone.Gain = 0.0;
                                        break;

                                    case EventHandlerStatus.EventActionStatus.ActionType.ToggleMuteZone:
                                        zone.Mute = false;
                                        break;
                                }
                            }
                        }

                        break;

                    case EventHandlerStatus.EventActionStatus.ActionType.DeactivateSource:
                        // Here StaticParams are zone ids followed by one priority index as the
                        // last entry. Example: ["4", "7", "2"] clears slot 2 in zones 4 and 7.
                        // int.Parse throws if the last entry is not a number, and an empty list
                        // makes the index -1.
                        var priorityParamIndex = action.StaticParams.Count - 1;
                        var priorityNumb = int.Parse(action.StaticParams[priorityParamIndex]);
                        var sourceZparams = action.StaticParams.Take(priorityParamIndex);

                        foreach (var param in sourceZparams)
                        {
                            var zone = original.Zones.FirstOrDefault(x => x.ZoneId.ToString() == param);

                            if (zone is not null)
                            {
                                zone.ActiveSourceByPriority[priorityNumb] = 0;
                                // As for ActivateSource, ActiveSource is recomputed as the last
                                // non-zero slot after the cleared one.
                                zone.ActiveSource = zone.ActiveSourceByPriority.LastOrDefault(x => x != 0);
                            }
                        }

                        break;

                    case EventHandlerStatus.EventActionStatus.ActionType.ActivateSubSource:
                    case EventHandlerStatus.EventActionStatus.ActionType.DeactivateSubSource:
                        // Sub-source actions match sources by SourceId. ActivateSubSource
                        // neutralises the source gain to 0.0, and DeactivateSubSource forces the
                        // source's mute off.
                        foreach (var param in action.StaticParams)
                        {
                            var source = original.Sources.FirstOrDefault(x => x.SourceId.ToString() == param);

                            if (source is not null)
                            {
                                switch (action.Type)
                                {
                                    case EventHandlerStatus.EventActionStatus.ActionType.ActivateSubSource:
                                        source.Gain = 0.0;
                                        break;

                                    case EventHandlerStatus.EventActionStatus.ActionType.DeactivateSubSource:
                                        source.Mute = false;
                                        break;
                                }
                            }
                        }

                        break;
                }
            }
        }

        return original;
    }

    /// <summary>
    /// Asks each active installation-system plugin whether its data matches the configuration read
    /// from the found devices. The plugins are awaited one after another. Equals survives only if
    /// every plugin answers Equals. A Differs result lowers the running value to Differs, but the
    /// loop goes on, because a later ArmoniaInvalid must still win and returns at once. Example:
    /// Differs, Equals, ArmoniaInvalid gives ArmoniaInvalid; Differs then Equals gives Differs.
    /// With no plugins the result is Equals. Any other value leaves the running result unchanged.
    /// </summary>
    private async Task<InstSysDesyncSeverity> pluginsDataMatch(List<InstSysRemoteDevice> found)
    {
        var plugins = PluginManager.ActivePlugins.OfType<IInstSysPlugin>().ToList();
        var severity = InstSysDesyncSeverity.Equals;

        foreach (var plugin in plugins)
        {
            var result = await plugin.DataMatchesReadConfig(found);

            if (result == InstSysDesyncSeverity.Differs)
            {
                severity = InstSysDesyncSeverity.Differs;
                continue;
            }

            if (result == InstSysDesyncSeverity.ArmoniaInvalid)
            {
                return InstSysDesyncSeverity.ArmoniaInvalid;
            }
        }

        return severity;
    }

    /// <summary>
    /// Recomputes IsActiveSceneModified. It compares the total configuration's active scene with
    /// the status built from the active scene object. Both are passed through ignoreHandledValues
    /// with the same configuration, so values that event handlers change do not count as a
    /// modification. With no active scene, the flag keeps its previous value.
    /// </summary>
    private void reEvaluateActiveSceneModified()
    {
        var activeScene = InstallationSystemManager.Instance.ActiveScene;

        if (activeScene == null)
            return;

        var totConfig = InstallationSystemManager.Instance.GetTotalConfiguration();

        var fromGetActive = ignoreHandledValues(totConfig.ActiveScene, totConfig.Config);
        var fromScene = ignoreHandledValues(activeScene.GetInstallSysStatus(), totConfig.Config);

        InstallationSystemManager.Instance.IsActiveSceneModified = !fromGetActive.IsEqual(fromScene);
    }

    /// <summary>
    /// Sends the current SystemMode value, so it must be called after the property has been
    /// assigned.
    /// </summary>
    private void riseSystemModeChanged()
    {
        SystemModeChanged?.Invoke(this, new(SystemMode));
    }

    /// <summary>
    /// Compares the gain-limit settings of every local zone and sub-zone with the remote entry that
    /// has the same Id: the enable flag must match, and the min and max limits may differ by at
    /// most 0.0001. Only server configs are checked; a config merged from amplifiers counts as
    /// equal straight away. Example: a local max of -10.0 against a remote -10.00005 differs by
    /// 0.00005 and matches, while -10.0 against -10.001 does not. First throws when a local id has
    /// no remote counterpart. TrySetSystemMode calls this method only after LayoutEquals has
    /// passed.
    /// </summary>
    protected static bool EditableConfigParamEquals(ConfigurationStatus localConfig, LayoutConfig remoteLayoutConfig)
    {
        if (!remoteLayoutConfig.IsServerConfig)
            return true;

        var remoteConfig = remoteLayoutConfig.Config;

        foreach (var localZone in localConfig.Zones)
        {
            var remoteZone = remoteConfig.Zones.First(x => x.Id == localZone.Id);

            if ((remoteZone.GainLimitsEnable != localZone.GainLimitsEnable) ||
                (Math.Abs(remoteZone.MinGainLimit - localZone.MinGainLimit) > 0.0001) ||
                (Math.Abs(remoteZone.MaxGainLimit - localZone.MaxGainLimit) > 0.0001))
            {
                return false;
            }
        }

        // Sub-zones go through the same three checks as zones. The first mismatch in either loop
        // returns false.
        foreach (var localSubZone in localConfig.SubZones)
        {
            var remoteSubZone = remoteConfig.SubZones.First(x => x.Id == localSubZone.Id);

            if ((remoteSubZone.GainLimitsEnable != localSubZone.GainLimitsEnable) ||
                (Math.Abs(remoteSubZone.MinGainLimit - localSubZone.MinGainLimit) > 0.0001) ||
                (Math.Abs(remoteSubZone.MaxGainLimit - localSubZone.MaxGainLimit) > 0.0001))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The switch cases chain with goto: each mode runs its own setup and then falls into the
    /// Emulation case, which stores the mode and raises SystemModeChanged. Offline pauses the link
    /// of every remote entity and starts pausing any entity added later. Deployed warns about
    /// entities that need a firmware update and then calls TryDeploy. The method returns false only
    /// when TryDeploy fails, and in that case SystemMode is not changed. Any other enum value
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    protected async Task<bool> ActivateSystemMode(SystemMode mode)
    {
        var system = IoC.Get<IAudioPluginHost>().AudioSystem;

        switch (mode)
        {
            case SystemMode.Offline:
                pauseAllEntities();
                system.EntityAdded += audio_EntityAdded;

                // goto case Emulation skips the Deployed block entirely, so activating Offline
                // never tries to deploy.
                goto case SystemMode.Emulation;

            case SystemMode.Deployed:
                // The list holds the entities whose ShouldUpdateDanteFw reports true. Their names
                // go into the warning below, one per line.
                var dante = system.Entities.OfType<IProvideDanteInfo>().Where(x => x.ShouldUpdateDanteFw()).ToList();

                // The warning offers only OK and its result is ignored, so deploying goes ahead
                // after it.
                if (dante.Count > 0)
                {
                    IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                                               string.Format(LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.ForcedChangeDanteMsgFormat),
                                                                             string.Join("\n", dante.Select(x => x.Name))),
                                                               LocalizationManager.GetResource<string>(AudioCommonTextKeys.Warning),
                                                               MessageBoxButton.OK,
                                                               MessageBoxImage.Warning);
                }

                if (!await InstallationSystemManager.Instance.TryDeploy().ConfigureAwait(true))
                {
                    // After a failed deploy, the desync handler is set to Ask. This replaces the
                    // Write mode that TrySetSystemMode sets before the Emulation-to-Deployed
                    // switch and the Offline-to-Deployed deploys that overwrite.
                    IoC.Get<IDesynchHandler>().DesynchAction = DesynchHandlingMode.Ask;
                    return false;
                }

                goto case SystemMode.Emulation;

            case SystemMode.Emulation:
                // SystemMode is assigned before the event is raised, so handlers read the new
                // value.
                SystemMode = mode;
                riseSystemModeChanged();
                return true;

            default:
                throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
        }
    }

    /// <summary>
    /// Tears down the mode being left. Offline clears IgnoreNextDesynchronization and resumes the
    /// link of each remote entity, then detaches the EntityAdded handler. Deployed asks the
    /// installation system manager to undeploy; whatever TryUnDeploy returns, execution reaches the
    /// Emulation case and the method returns normally. Emulation needs no teardown. Any other enum
    /// value throws.
    /// </summary>
    protected async Task DeactivateSystemMode(SystemMode mode)
    {
        switch (mode)
        {
            case SystemMode.Offline:
                var system = IoC.Get<IAudioPluginHost>().AudioSystem;

                foreach (var entity in system.Entities.OfType<RemoteableEntity>())
                {
                    entity.IgnoreNextDesynchronization = false;
                    entity.ResumeCommunicationLink(false, true);
                }

                // Detaching pairs with the += in ActivateSystemMode(Offline), so entities added in
                // other modes keep their links running.
                system.EntityAdded -= audio_EntityAdded;
                goto case SystemMode.Emulation;

            case SystemMode.Deployed:
                if (!await InstallationSystemManager.Instance.TryUnDeploy(false).ConfigureAwait(true))
                {
                    goto case SystemMode.Emulation;
                }

                goto case SystemMode.Emulation;

            case SystemMode.Emulation:
                return;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    protected void RiseProjectModeChanged(ProjectMode mode)
    {
        ProjectModeChanged?.Invoke(this, new(mode));
    }

    /// <summary>
    /// Returns true when no handler set Cancel, including when nobody has subscribed. One args
    /// object is passed to every handler in turn, so any one of them can veto the change.
    /// </summary>
    protected bool RiseProjectModeChanging(ProjectMode mode)
    {
        var args = new CancellableEventArgsWrapper<ProjectMode>(mode);
        ProjectModeChanging?.Invoke(this, args);

        return !args.Cancel;
    }

    /// <summary>
    /// Validates the whole project before a deploy and stops at the first problem, showing one
    /// error box for it only when showMessageBox is true. Each remoteable entity must be linked,
    /// must have a connected counterpart that is valid for this system, and must be reachable
    /// through a consistent interface; touch panels also need a usable control setup. Unassigned
    /// speakers, unconfigured sources and physical entities without a GPI also fail. Zones need a
    /// source and a speaker, must not have more than one controlling level entity, and their
    /// sub-zones must be assigned. Finally there must be a zone, something to deploy, and plugin
    /// approval.
    /// </summary>
    public bool CanGoDeployed(bool showMessageBox)
    {
        var audioSystem = IoC.Get<IAudioPluginHost>().AudioSystem;
        var entities = audioSystem.Entities.ToList();

        var hasEntitiesToDeploy = false;
        var hasZones = false;

        // Remembers one link manager per runtime type: the first one seen. Later entities compare
        // their own manager with it, and the local endpoint addresses of all stored managers are
        // compared to detect links that leave through different interfaces.
        var ethernetManagers = new Dictionary<Type, IEthernetLinkManager>();

        foreach (var entity in entities)
        {
            if (entity is IRemoteableEntity remoteable)
            {
                if (remoteable.IsLinked)
                {
                    // hasEntitiesToDeploy is set only by linked deployable devices that report
                    // ShouldBeDeployed. The final check needs at least one of them.
                    if (entity is IInstSysDeployableDevice deployable && deployable.ShouldBeDeployed())
                    {
                        hasEntitiesToDeploy = true;
                    }

                    // The counterpart must be connected, must be valid for the current system and
                    // must have the same LinkId as the entity. If none exists, the entity counts
                    // as offline and validation stops.
                    var remoteOnline = audioSystem.RemoteEntities.FirstOrDefault(x => x.IsConnected && x.IsValidForTheCurrentSystem && x.LinkId == remoteable.LinkId);

                    if (remoteOnline is null)
                    {
                        if (showMessageBox)
                        {
                            IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                                                       LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.SystemDeployErrorEntitiesOffline),
                                                                       LocalizationManager.GetResource<string>(AudioCommonTextKeys.Error),
                                                                       MessageBoxButton.OK,
                                                                       MessageBoxImage.Error);
                        }

                        return false;
                    }

                    RemoteEntity remote = default;
                    Link link = default;

                    // Both lookups fill their ref arguments. If either one fails, the network
                    // checks are skipped and validation moves on to the touch panel check.
                    if (audioSystem.CommunicationManager.GetRemoteEntity(remoteOnline.UniqueId, ref remote) && audioSystem.CommunicationManager.TryGetEntityLink(remote, ref link))
                    {
                        var manager = link.Manager;
                        if (manager is IEthernetLinkManager ethManager)
                        {
                            Type mType = ethManager.GetType();
                            if (!ethernetManagers.TryGetValue(mType, out var storedMan))
                            {
                                ethernetManagers[mType] = ethManager;
                                storedMan = ethManager;
                            }

                            // The reachability checks run only when the communication manager does
                            // not already know the remote address.
                            if (!audioSystem.CommunicationManager.KnownAddresses.Contains(remote.CommunicationAddress.Address))
                            {
                                // If this interface doesn't know the address and we don't know the reason, I signal it
                                if (storedMan != ethManager || !storedMan.IsIPReachable((IPAddress)remote.CommunicationAddress.Address) || !ethernetManagers.Values.All(x => Equals(x.LocalEndPoint.Address, ethManager.LocalEndPoint.Address)))
                                {
                                    if (showMessageBox)
                                    {
                                        IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                                                                   LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.SystemDeployErrorEntitiesNotSameSubNetOrInterface),
                                                                                   LocalizationManager.GetResource<string>(AudioCommonTextKeys.Error),
                                                                                   MessageBoxButton.OK,
                                                                                   MessageBoxImage.Error);
                                    }

                                    return false;
                                }
                            }
                        }
                    }

                    if (entity is ITouchPanelEntity touchPanel)
                    {
                        // Level counts toward sub-zones only if sub-zones are configured;
                        // otherwise level, source and mute all count toward zones. Example: level
                        // on, two sub-zones, source and mute off gives canControlZones false, so
                        // an empty zone list passes. Level on with no sub-zones makes
                        // canControlZones true, and then at least one zone is required. A panel
                        // with all five controls disabled fails.
                        var canControlSubZones = touchPanel.Level.EditableState && touchPanel.ControlledSubZones.Count > 0;
                        var canControlZones = (!canControlSubZones && touchPanel.Level.EditableState) || touchPanel.Source.EditableState || touchPanel.Mute.EditableState;
                        var atLeastOneControll = touchPanel.Level.EditableState || touchPanel.Mute.EditableState || touchPanel.Source.EditableState || touchPanel.Scenes.EditableState || touchPanel.Power.EditableState;

                        if (!atLeastOneControll || (canControlZones && touchPanel.ControlledZones.Count == 0) || (canControlSubZones && touchPanel.ControlledSubZones.Count == 0))
                        {
                            if (showMessageBox)
                            {
                                IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                                                           LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.SystemDeployErrorWMTouchNotConfigured),
                                                                           LocalizationManager.GetResource<string>(AudioCommonTextKeys.Error),
                                                                           MessageBoxButton.OK,
                                                                           MessageBoxImage.Error);
                            }

                            return false;
                        }
                    }
                }
                else
                {
                    if (showMessageBox)
                    {
                        IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                                                   LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.SystemDeployErrorEntitiesNotLinked),
                                                                   LocalizationManager.GetResource<string>(AudioCommonTextKeys.Error),
                                                                   MessageBoxButton.OK,
                                                                   MessageBoxImage.Error);
                    }

                    return false;
                }
            }

            // The checks below apply to every entity that got past the remote checks, including
            // entities that are not remoteable at all.
            if (entity is ISpeaker { IsAssigned: false })
            {
                if (showMessageBox)
                {
                    IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                                               LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.SystemDeployErrorSpeakerNotLinked),
                                                               LocalizationManager.GetResource<string>(AudioCommonTextKeys.Error),
                                                               MessageBoxButton.OK,
                                                               MessageBoxImage.Error);
                }

                return false;
            }

            // A source fails when its channel type or format is unset, when its channel quantity
            // is zero or less, or when it reports AudioNotPresent.
            if (entity is ISourceEntity source && (source.SourceChannelsType.EditableState is null || source.SourceFormat.EditableState is null || source.ChannelQuantity.EditableState <= 0 || source.State == SourceState.AudioNotPresent))
            {
                if (showMessageBox)
                {
                    IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                                               LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.SystemDeployErrorSourceNotConfigured),
                                                               LocalizationManager.GetResource<string>(AudioCommonTextKeys.Error),
                                                               MessageBoxButton.OK,
                                                               MessageBoxImage.Error);
                }

                return false;
            }

            if (entity is IZone zone)
            {
                hasZones = true;

                // Each zone needs at least one source entity and at least one speaker among its
                // zoned entities.
                if (!zone.Zoned.OfType<ISourceEntity>().Any() || !zone.Zoned.OfType<ISpeaker>().Any())
                {
                    if (showMessageBox)
                    {
                        IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                                                   LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.SystemDeployErrorZonesNotAssigned),
                                                                   LocalizationManager.GetResource<string>(AudioCommonTextKeys.Error),
                                                                   MessageBoxButton.OK,
                                                                   MessageBoxImage.Error);
                    }

                    return false;
                }

                // The zone fails when CountGreaterThan(1) reports more than one level entity that
                // lists it among its controlled zones. One controller, or none, is accepted.
                if (entities.OfType<ILevelEntity>().Where(x => x.ControlledZones.Contains(zone)).CountGreaterThan(1))
                {
                    if (showMessageBox)
                    {
                        IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                                                   string.Format(TextKeyExtensions.GetString(TextKeysArmoniaCommon.SystemDeployErrorZoneAssignedToManyGPIFormat),
                                                                                 zone.Name),
                                                                   TextKeyExtensions.GetString(AudioCommonTextKeys.Error),
                                                                   MessageBoxButton.OK,
                                                                   MessageBoxImage.Error);
                    }

                    return false;
                }

                foreach (var subZone in zone.SubZones)
                {
                    if (!subZone.IsAssigned)
                    {
                        if (showMessageBox)
                        {
                            IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                                                       LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.SystemDeployErrorSubZonesNotAssigned),
                                                                       LocalizationManager.GetResource<string>(AudioCommonTextKeys.Error),
                                                                       MessageBoxButton.OK,
                                                                       MessageBoxImage.Error);
                        }

                        return false;
                    }

                    // The same single-controller rule is applied to each sub-zone, after that
                    // sub-zone's assignment check.
                    if (entities.OfType<ILevelEntity>().Where(x => x.ControlledSubZones.Contains(subZone)).CountGreaterThan(1))
                    {
                        if (showMessageBox)
                        {
                            IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                                                       string.Format(TextKeyExtensions.GetString(TextKeysArmoniaCommon.SystemDeployErrorSubZoneAssignedToManyGPIFormat),
                                                                                     subZone.Name),
                                                                       TextKeyExtensions.GetString(AudioCommonTextKeys.Error),
                                                                       MessageBoxButton.OK,
                                                                       MessageBoxImage.Error);
                        }

                        return false;
                    }
                }
            }

            // Any physical entity without an assigned GPI fails, whatever its other settings.
            if (entity is IPhysicalEntity { AssignedGpi: null })
            {
                if (showMessageBox)
                {
                    IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                                               LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.SystemDeployErrorControlsNotAssigned),
                                                               LocalizationManager.GetResource<string>(AudioCommonTextKeys.Error),
                                                               MessageBoxButton.OK,
                                                               MessageBoxImage.Error);
                }

                return false;
            }
        }

        // The two project-wide checks run after the loop, so an error on an individual entity is
        // reported first.
        if (!hasZones)
        {
            if (showMessageBox)
            {
                IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                                           LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.SystemDeployErrorNoZones),
                                                           LocalizationManager.GetResource<string>(AudioCommonTextKeys.Error),
                                                           MessageBoxButton.OK,
                                                           MessageBoxImage.Error);
            }

            return false;
        }

        if (!hasEntitiesToDeploy)
        {
            if (showMessageBox)
            {
                IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                                           LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.SystemDeployErrorNoEntities),
                                                           LocalizationManager.GetResource<string>(AudioCommonTextKeys.Error),
                                                           MessageBoxButton.OK,
                                                           MessageBoxImage.Error);
            }

            return false;
        }

        // Only plugins that have something to deploy are asked. showMessageBox is passed on to
        // each of them, and the first refusal returns false.
        foreach (var plugin in PluginManager.ActivePlugins.OfType<IInstSysPlugin>())
        {
            if (plugin.HasSomethingToDeploy())
            {
                if (!plugin.CanBeDeployed(showMessageBox))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Pauses the links of the remoteable entities that exist now. Entities added later are paused
    /// by audio_EntityAdded while Offline is active.
    /// </summary>
    private void pauseAllEntities()
    {
        var entities = IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<IRemoteableEntity>().ToList();

        foreach (var entity in entities)
        {
            entity.PauseCommunicationLink();
        }
    }

    /// <summary>
    /// Resumes every remoteable entity with the same arguments that DeactivateSystemMode uses, but
    /// leaves IgnoreNextDesynchronization as it is.
    /// </summary>
    private void resumeAllEntities()
    {
        var entities = IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<IRemoteableEntity>().ToList();

        foreach (var entity in entities)
        {
            entity.ResumeCommunicationLink(false, true);
        }
    }

    /// <summary>
    /// Reads the active scene of the deployed system. When a server is present, only the first
    /// server is asked, and its answer is returned as it is. Otherwise every found device is asked
    /// in turn and the scenes are merged with SceneStatus.ToMergedScene. One device that returns no
    /// scene makes the whole result null, and an empty device list also gives null.
    /// </summary>
    public async Task<SceneStatus?> GetCurrentScene(List<InstSysRemoteDevice> found)
    {
        // Type is tested with HasFlag, so a device counts as a server whenever the Server flag is
        // set, whatever other flags it has.
        var servers = found.Where(x => x.Type.HasFlag(DeviceType.Server)).ToList();

        if (servers.Count > 0)
        {
            var server = servers.First();
            LogManager.WriteTrace("SystemModeManager: Asking first server ({0}_{1}) for active scene", server.MacAddress, server.CommunicationAddress);

            return await InstallationSystemCommandsHelper.GetServerActiveScene(server);
        }

        LogManager.WriteTrace("SystemModeManager: Asking amplifiers for active scenes");

        var scenes = new List<SceneStatus>();

        foreach (var device in found)
        {
            var scene = await InstallationSystemCommandsHelper.GetAmplifierActiveScene(device);

            if (scene is null)
            {
                LogManager.WriteWarning("SystemModeManager: Can't get active scene from amplifier {0}", device.UniqueId);
                return null;
            }

            scenes.Add(scene);
        }

        return scenes.Count == 0 ? null : SceneStatus.ToMergedScene(scenes);
    }

    /// <summary>
    /// Same shape as GetCurrentScene, but for the deployed configuration. A server's config is
    /// wrapped with IsServerConfig set to true and no per-device list. Amplifier configs are merged
    /// with ToMergedConfiguration and also kept individually in SourceConfigs, so that LayoutEquals
    /// can match each device. Any amplifier that does not answer makes the result null. The method
    /// is static because it uses no instance state.
    /// </summary>
    public static async Task<LayoutConfig?> GetLayoutConfig(List<InstSysRemoteDevice> found)
    {
        var servers = found.Where(x => x.Type.HasFlag(DeviceType.Server)).ToList();

        if (servers.Count > 0)
        {
            var server = servers.First();
            LogManager.WriteTrace("SystemModeManager: Asking first server ({0}_{1}) for deployed config", server.MacAddress, server.CommunicationAddress);

            var serverConfig = await InstallationSystemCommandsHelper.GetServerConfig(server);

            return new(true, serverConfig, null);
        }

        LogManager.WriteTrace("SystemModeManager: Asking amplifiers for deployed config");

        var configs = new List<ConfigurationStatus>();

        foreach (var device in found)
        {
            var config = await InstallationSystemCommandsHelper.GetAmplifierConfig(device);

            if (config is null)
            {
                LogManager.WriteWarning("SystemModeManager: Can't get config from amplifier {0}", device.UniqueId);
                return null;
            }

            configs.Add(config);
        }

        return configs.Count == 0 ? null : new(false, ConfigurationStatus.ToMergedConfiguration(configs), configs);
    }

    /// <summary>
    /// Must be called once before the other members are used; a second call throws. The
    /// installation system manager is initialised first, then Offline is activated, which pauses
    /// every remote entity. The IsDeployed listener is attached only after that, so IsDeployed
    /// changes raised during the first activation are not acted on. This path calls
    /// ActivateSystemMode directly, without TrySetSystemMode's checks. Because the method is async
    /// void, an exception after the await does not reach the caller.
    /// </summary>
    public async void Init()
    {
        if (m_initialized)
        {
            throw new("already initialized");
        }

        m_initialized = true;

        InstallationSystemManager.Instance.Init();
        await ActivateSystemMode(SystemMode.Offline);
        InstallationSystemManager.Instance.PropertyChanged += InstallationSystemManager_PropertyChanged;
    }

    /// <summary>
    /// Collects the discovered devices that carry a valid project id equal to the open project's
    /// id. found is always a new list and is empty when nothing matches. The list is sorted with
    /// CompareServerFirst, so servers come first for callers that take the first server or walk the
    /// list. Returns true when at least one device matched.
    /// </summary>
    public bool IsCurrentSystemDeployed(out List<InstSysRemoteDevice> found)
    {
        var projectId = IoC.Get<IProvideProjectInfos>().ProjectId;

        found = [];

        var all = InstSysDiscoveryManager.Instance.GetAllDevices();

        foreach (var device in all)
        {
            if (device.IsProjectIdValid && device.ProjectId == projectId)
            {
                found.Add(device);
            }
        }

        found.Sort(InstSysRemoteDevice.CompareServerFirst);

        return found.Count > 0;
    }

    /// <summary>
    /// Compares the local layout with the one read from the network in two stages. First the server
    /// or merged config must match, with all three flags set to IsServerConfig; a server config
    /// then needs nothing more. An amplifier read also needs each local device's split
    /// configuration to equal some entry in SourceConfigs, in any order. Missing or empty
    /// SourceConfigs means not equal. Remote entries that no local device uses are not checked.
    /// </summary>
    public static bool LayoutEquals(TotalConfigurationStatus currentConfig, LayoutConfig riddenLayoutConfig)
    {
        if (!currentConfig.Config.LayoutEquals(riddenLayoutConfig.Config,
                                               riddenLayoutConfig.IsServerConfig,
                                               riddenLayoutConfig.IsServerConfig,
                                               riddenLayoutConfig.IsServerConfig))
        {
            return false;
        }

        if (riddenLayoutConfig.IsServerConfig)
        {
            return true;
        }

        if (riddenLayoutConfig.SourceConfigs == null || riddenLayoutConfig.SourceConfigs.Count == 0)
            return false;

        foreach (var devStatus in currentConfig.Config.Devices)
        {
            // The split configuration is the part of the local config that belongs to this device
            // id, so it can be compared with the config read from that device alone.
            var splitted = currentConfig.Config.ToSplittedConfiguration(devStatus.Id);

            if (!riddenLayoutConfig.SourceConfigs.Any(x => x.LayoutEquals(splitted, true, true, true)))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Returns true when the requested mode is reached or already current. Returns false when
    /// another change is running, when a check or the user's answer stops the change, or when
    /// activation fails. The steps that depend on the old and new mode run before anything is torn
    /// down. Leaving Offline checks whether this project already runs on the network and asks
    /// whether to take it over, read it or overwrite it. Only then is the old mode deactivated and
    /// the new one activated; on failure the old mode is activated again. Exceptions are logged and
    /// give false.
    /// </summary>
    public async Task<bool> TrySetSystemMode(SystemMode mode)
    {
        // A request made during a change is refused, not queued. Callers such as the IsDeployed
        // handler simply drop it.
        if (m_isChangingSysMode != null)
            return false;

        m_isChangingSysMode = mode;

        try
        {
            var actualSysMode = SystemMode;

            // An unchanged mode counts as success, with no checks, no prompts and no events.
            if (actualSysMode == mode)
                return true;

            if (mode == SystemMode.Deployed)
            {
                // Validation shows its own error box. Unsaved changes are handled only after
                // validation passes.
                if (!CanGoDeployed(true))
                    return false;

                var currentProject = IoC.Get<IModificationManager>();

                if (currentProject.IsModified)
                {
                    var projectService = IoC.Get<IAudioSystemManagementService>();
                    MessageBoxButton mbb;
                    MessageBoxResult mbr;

                    // A project that was never saved gets Yes and No buttons with OK as the
                    // default result. A saved project also gets Cancel, with Yes as the default.
                    // Yes or OK saves, and a failed save aborts. No goes on without saving, and
                    // Cancel stops the switch.
                    if (string.IsNullOrEmpty(projectService.CurrentPath))
                    {
                        mbb = MessageBoxButton.YesNo;
                        mbr = MessageBoxResult.OK;
                    }
                    else
                    {
                        mbb = MessageBoxButton.YesNoCancel;
                        mbr = MessageBoxResult.Yes;
                    }

                    var res = IoC.Get<IWindowManagerEx>().ShowMessageBox(null,
                                                                         LocalizationManager.GetResource<string>(AudioCommonTextKeys.DeploySaveMessage),
                                                                         LocalizationManager.GetResource<string>(AudioCommonTextKeys.Warning),
                                                                         mbb,
                                                                         MessageBoxImage.Question,
                                                                         mbr);

                    var doSave = (res == MessageBoxResult.Yes) || (res == MessageBoxResult.OK);

                    if (doSave)
                    {
                        if (!projectService.SaveAudioSystemStatusOverCurrent())
                        {
                            LogManager.WriteError("SystemModeManager: save failed");
                            return false;
                        }
                    }
                    else if (res == MessageBoxResult.Cancel)
                    {
                        LogManager.WriteError("SystemModeManager: operation cancelled");
                        return false;
                    }
                }
            }

            var showDeployPopup = false;

            // Before emulating, a copy of this project that is already deployed must be
            // undeployed, and only after the user confirms. The undeploy targets the server
            // devices when there are any, otherwise every found device. A forced discovery and a
            // fixed 6000 ms wait follow before the mode is switched.
            if (actualSysMode == SystemMode.Offline && mode == SystemMode.Emulation)
            {
                LogManager.WriteTrace("SystemModeManager: Managing Offline -> Emulation transition");

                if (IsCurrentSystemDeployed(out var found))
                {
                    LogManager.WriteTrace("SystemModeManager: System is deployed, ask user to continue");

                    var question = IoC.Get<IWindowManagerEx>().ShowCardedMessageBox(LocalizationManager.GetResource<string>(AudioCommonTextKeys.Emulating),
                                                                                    LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.SystemDeployedForceEmulationQuestion),
                                                                                    null,
                                                                                    null,
                                                                                    LocalizationManager.GetResource<string>(AudioCommonTextKeys.Emulate));

                    // Any outcome other than an uncancelled "Confirmed" result aborts the switch
                    // with false.
                    if (!question.Canceled && question.Result == "Confirmed")
                    {
                        LogManager.WriteTrace("SystemModeManager: Undeploying current system");

                        var devices = found.Where(x => x.Type.HasFlag(DeviceType.Server)).ToList();

                        if (devices.Count == 0)
                            devices = found;

                        await InstallationSystemManager.Instance.ForceUndeploy(devices);

                        InstSysDiscoveryManager.Instance.ForceDiscovery();
                        await Task.Delay(6000);
                    }
                    else
                    {
                        LogManager.WriteTrace("SystemModeManager: operation canceled by the user");
                        return false;
                    }
                }
            }
            else if (actualSysMode == SystemMode.Offline && mode == SystemMode.Deployed)
            {
                // When this project already runs on the network, the read layout decides the
                // prompt. If layout, plugin data, gain limits and active scene all match, the
                // system is read without asking. If only plugin data, gain limits or the scene
                // differ, the user can choose Receive or Send. A layout mismatch, an invalid
                // plugin result or an unreadable layout leads to a box offering only to overwrite.
                // With no running copy, a fresh deploy that writes is prepared.
                LogManager.WriteTrace("SystemModeManager: Managing Offline -> Deployed transition");

                if (IsCurrentSystemDeployed(out var found))
                {
                    LogManager.WriteTrace("SystemModeManager: System is deployed, checking deployed config");

                    CardedMessageBoxResult question;
                    TotalConfigurationStatus? currentConfig = null;
                    var layoutConfig = await GetLayoutConfig(found);

                    if (layoutConfig is not null)
                    {
                        currentConfig = InstallationSystemManager.Instance.GetTotalConfiguration();
                        var isEquals = LayoutEquals(currentConfig, layoutConfig);
                        var severity = InstSysDesyncSeverity.Equals;

                        // Plugins are asked only when the layout matches. ArmoniaInvalid turns the
                        // match off, while Differs keeps it, and is then treated below as a reason
                        // to ask the user.
                        if (isEquals)
                        {
                            severity = await pluginsDataMatch(found);
                            isEquals = severity != InstSysDesyncSeverity.ArmoniaInvalid;
                        }

                        if (isEquals)
                        {
                            LogManager.WriteTrace("SystemModeManager: Layout and plugins params equals armonia ones");

                            // Only full plugin agreement together with equal gain limits moves on
                            // to the scene comparison; anything else shows the Receive or Send
                            // choice.
                            if ((severity == InstSysDesyncSeverity.Equals) && EditableConfigParamEquals(currentConfig.Config, layoutConfig))
                            {
                                LogManager.WriteTrace("SystemModeManager: Editable config params equals armonia ones");

                                var configActiveScene = await GetCurrentScene(found);

                                // The remote scene is neutralised against the remote config, and
                                // the local scene against the local config. The local scene is
                                // cloned first because ignoreHandledValues edits its argument. A
                                // missing remote scene never counts as equal.
                                var fromGetActive = configActiveScene is null ? null : ignoreHandledValues(configActiveScene, layoutConfig.Config);
                                var fromScene = ignoreHandledValues(currentConfig.ActiveScene.Clone(), currentConfig.Config);

                                if (fromGetActive != null && fromGetActive.IsEqual(fromScene))
                                {
                                    LogManager.WriteTrace("SystemModeManager: Active scene equals armonia scene");
                                    // Everything matches, so the answer is fixed to Read and no
                                    // box is shown.
                                    question = new(false, READ_ACTION);
                                }
                                else
                                {
                                    LogManager.WriteTrace("SystemModeManager: Active scene is invalid or different from the armonia one, ask user to read or send");

                                    question = IoC.Get<IWindowManagerEx>().ShowCardedMessageBox(LocalizationManager.GetResource<string>(AudioCommonTextKeys.RunningSystem),
                                                                                                LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.SystemDeployedReadWriteQuestion),
                                                                                                null,
                                                                                                [
                                                                                                    new(LocalizationManager.GetResource<string>(AudioCommonTextKeys.Receive),
                                                                                                        ImagesLibrary.DeployReceive,
                                                                                                        LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.SystemDeployedReceiveDescription),
                                                                                                        READ_ACTION,
                                                                                                        ImagesLibrary.DeployReceiveSize),
                                                                                                    new(LocalizationManager.GetResource<string>(AudioCommonTextKeys.Send),
                                                                                                        ImagesLibrary.DeploySend,
                                                                                                        LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.SystemDeployedSendDescription),
                                                                                                        SEND_ACTION,
                                                                                                        ImagesLibrary.DeploySendSize)
                                                                                                ],
                                                                                                LocalizationManager.GetResource<string>(AudioCommonTextKeys.YesContinue),
                                                                                                null,
                                                                                                null);
                                }
                            }
                            else
                            {
                                LogManager.WriteTrace("SystemModeManager: Editable config params are invalid or different from the armonia one, ask user to read or send");

                                question = IoC.Get<IWindowManagerEx>().ShowCardedMessageBox(LocalizationManager.GetResource<string>(AudioCommonTextKeys.RunningSystem),
                                                                                            LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.SystemDeployedReadWriteQuestion),
                                                                                            null,
                                                                                            [
                                                                                                new(LocalizationManager.GetResource<string>(AudioCommonTextKeys.Receive),
                                                                                                    ImagesLibrary.DeployReceive,
                                                                                                    LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.SystemDeployedReceiveDescription),
                                                                                                    READ_ACTION,
                                                                                                    ImagesLibrary.DeployReceiveSize),
                                                                                                new(LocalizationManager.GetResource<string>(AudioCommonTextKeys.Send),
                                                                                                    ImagesLibrary.DeploySend,
                                                                                                    LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.SystemDeployedSendDescription),
                                                                                                    SEND_ACTION,
                                                                                                    ImagesLibrary.DeploySendSize)
                                                                                            ],
                                                                                            LocalizationManager.GetResource<string>(AudioCommonTextKeys.YesContinue),
                                                                                            null,
                                                                                            null);
                            }
                        }
                        else
                        {
                            LogManager.WriteTrace("SystemModeManager: Layout config mismatch, ask user to overwrite deploy or cancel");

                            // SEND_ACTION is passed along with the continue label; the branch
                            // below compares the result against it, so confirming here leads to
                            // the overwrite path.
                            question = IoC.Get<IWindowManagerEx>().ShowCardedMessageBox(LocalizationManager.GetResource<string>(AudioCommonTextKeys.RunningSystem),
                                                                                        LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.SystemDeployedWriteQuestion),
                                                                                        null,
                                                                                        null,
                                                                                        LocalizationManager.GetResource<string>(AudioCommonTextKeys.YesContinue),
                                                                                        SEND_ACTION,
                                                                                        null);
                        }
                    }
                    else
                    {
                        LogManager.WriteWarning("SystemModeManager: Can't get layout config from deployed, ask user to overwrite deploy or cancel");
                        question = IoC.Get<IWindowManagerEx>().ShowCardedMessageBox(LocalizationManager.GetResource<string>(AudioCommonTextKeys.RunningSystem),
                                                                                    LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.SystemDeployedWriteQuestion),
                                                                                    null,
                                                                                    null,
                                                                                    LocalizationManager.GetResource<string>(AudioCommonTextKeys.YesContinue),
                                                                                    SEND_ACTION,
                                                                                    null);
                    }

                    // Read imports the deployed configuration into the project through
                    // ReadDeployed. A failed read aborts before any mode is deactivated.
                    if (!question.Canceled && question.Result == READ_ACTION)
                    {
                        LogManager.WriteTrace("SystemModeManager: reading deploy from remote");

                        if (!await InstallationSystemManager.Instance.ReadDeployed(found, currentConfig))
                        {
                            LogManager.WriteError("SystemModeManager: deploy read failed, operation aborted");
                            return false;
                        }
                    }
                    else if (!question.Canceled && question.Result == SEND_ACTION)
                    {
                        // Send undeploys the running copy, targeting only its servers when there
                        // are any. It then sets the desync handler to Write and arms the deploy
                        // progress popup, so the following deploy writes the local project.
                        LogManager.WriteTrace("SystemModeManager: Undeploying current system then force deploy of ours");

                        var devices = found.Where(x => x.Type.HasFlag(DeviceType.Server)).ToList();

                        if (devices.Count == 0)
                            devices = found;

                        await InstallationSystemManager.Instance.ForceUndeploy(devices);
                        IoC.Get<IDesynchHandler>().DesynchAction = DesynchHandlingMode.Write;
                        showDeployPopup = true;
                    }
                    else
                    {
                        LogManager.WriteTrace("SystemModeManager: operation canceled by the user");
                        return false;
                    }
                }
                else
                {
                    // No copy of this project runs on the network, so the deploy writes straight
                    // away.
                    IoC.Get<IDesynchHandler>().DesynchAction = DesynchHandlingMode.Write;
                    showDeployPopup = true;
                }
            }
            else if (actualSysMode == SystemMode.Deployed && mode == SystemMode.Offline)
            {
                LogManager.WriteTrace("SystemModeManager: Managing Deployed -> Offline transition");
                // Deployed to Offline tells the manager to ignore the deployed system before
                // DeactivateSystemMode undeploys it.
                InstallationSystemManager.Instance.IgnoreDeployed();
            }
            else if (actualSysMode == SystemMode.Emulation && mode == SystemMode.Deployed)
            {
                // Emulation to Deployed needs no network check and always writes. The remaining
                // mode pairs need no preparation here.
                IoC.Get<IDesynchHandler>().DesynchAction = DesynchHandlingMode.Write;
                showDeployPopup = true;
            }

            LogManager.WriteTrace("SystemModeManager: Deactivating system mode {0}".FormatInvariant(actualSysMode));
            // The old mode is torn down before the new one is activated. Coming from Offline, this
            // also resumes every entity link first.
            await DeactivateSystemMode(actualSysMode);

            LogManager.WriteTrace("SystemModeManager: Activating system mode {0}".FormatInvariant(mode));

            // The handler is removed first so that it is never attached twice. It is attached
            // again only for deploys that write, and the shown view's callback removes it
            // afterwards.
            InstallationSystemManager.Instance.DeployStarted -= Instance_DeployStarted;

            if (showDeployPopup)
            {
                InstallationSystemManager.Instance.DeployStarted += Instance_DeployStarted;
            }

            // When leaving Deployed succeeds, source sharing is restored, zone parameters are
            // reset and the scene-modified flag is recomputed, in that order.
            if (await ActivateSystemMode(mode))
            {
                if (actualSysMode == SystemMode.Deployed)
                {
                    ensureSourcesSharing();
                    ensureZonesParameters();
                    reEvaluateActiveSceneModified();
                }

                return true;
            }

            LogManager.WriteError("SystemModeManager: Activation of system mode {0} failed! Fallback to {1}".FormatInvariant(mode, actualSysMode));

            // Fallback: the old mode is activated again. Activating Deployed again runs TryDeploy,
            // and activating Offline again pauses the links again. A failure here is only logged.
            if (!await ActivateSystemMode(actualSysMode))
            {
                LogManager.WriteError("SystemModeManager: Fallback activation of system mode {0} failed! This is bad...".FormatInvariant(actualSysMode));
            }

            // A failed attempt to deploy still resets zone parameters and refreshes the modified
            // flag.
            if (mode == SystemMode.Deployed)
            {
                ensureZonesParameters();
                reEvaluateActiveSceneModified();
            }
        }
        catch (Exception e)
        {
            // Any exception during the switch is logged and gives false. The finally block still
            // clears the guard.
            LogManager.WriteError(e.GetLogMessage("SystemModeManager: Can't set system mode"));

            return false;
        }
        finally
        {
            // Clearing the guard in finally makes every exit path, including early returns and
            // exceptions, allow the next change.
            m_isChangingSysMode = null;
        }

        // Reached only after a failed activation; every successful path returns true earlier.
        return false;
    }

    /// <summary>
    /// Runs when a deploy starts after TrySetSystemMode attached this handler. The progress view
    /// model is created here, and the view is shown on the next UI cycle. The view's callback
    /// removes the handler again, so another deploy shows the view only if TrySetSystemMode
    /// attaches the handler once more.
    /// </summary>
    private void Instance_DeployStarted(object? sender, EventArgs e)
    {
        var vm = new SystemRunningViewModel();

        Task.Factory.StartOnNextUiCycle(() =>
        {
            IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this, vm, x => { InstallationSystemManager.Instance.DeployStarted -= Instance_DeployStarted; });
        });
    }

    /// <summary>
    /// Returns null when no change is running; otherwise returns the target mode of the
    /// TrySetSystemMode call in progress.
    /// </summary>
    public SystemMode? WhatIsChangingTo()
    {
        return m_isChangingSysMode;
    }
}
