/*
 * Hosts the application: the constructor builds directories and services from the settings,
 * registers file formats and curve analyzers, and later InitializeAudioSystem creates the
 * AudioSystem with its UDP, ZMQ, HTTP, serial and Dante links. Events from the AudioSystem's
 * CommunicationManager go to handlers that mostly write log or network-trace lines.
 * Desynchronization events go through DesynchAction to a dialog, a forced read or a forced send,
 * and can be queued in m_aggregatedDesynchs first. Many public properties read and write
 * Settings.Data, which OnExit saves. OnExit stops and disposes services in a fixed order, and
 * along the way manageTrackedData fills TrackedInfos with entity, plugin and AES67 flow data.
 */
using Armonia.Common;
using Armonia.Common.Localization;
using Armonia.Common.Settings;
using Armonia.Common.Utilities;
using Armonia.DataMining;
using Armonia.UI.ViewModels.MessageBox;
using Armonia.UI.ViewModels.Shell;
using Armonia.UI.Views.Shell;
using Caliburn.Micro;
using Newtonsoft.Json;
using GarsalinSDK.AutoUpdate;
using GarsalinSDK.AutoUpdate.Interfaces;
using GarsalinSDK.Collections;
using GarsalinSDK.CurvesAnalyzer;
using GarsalinSDK.CurvesAnalyzer.Interfaces;
using GarsalinSDK.CurvesOperations;
using GarsalinSDK.CurvesOperations.Interfaces;
using GarsalinSDK.DataMining;
using GarsalinSDK.DataMining.DataModels;
using GarsalinSDK.DataMining.Interfaces;
using GarsalinSDK.Diagnostics;
using GarsalinSDK.Diagnostics.Exceptions;
using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.Entities;
using GarsalinSDK.Entities.Components;
using GarsalinSDK.Entities.Components.Base;
using GarsalinSDK.Entities.Components.Values;
using GarsalinSDK.Entities.Components.Values.Events;
using GarsalinSDK.Entities.Enums;
using GarsalinSDK.Entities.Extensions;
using GarsalinSDK.Entities.Interfaces;
using GarsalinSDK.Entities.IO;
using GarsalinSDK.Events;
using GarsalinSDK.Events.Interfaces;
using GarsalinSDK.Events.Manager;
using GarsalinSDK.Extensions;
using GarsalinSDK.Globalization;
using GarsalinSDK.Globalization.Domains;
using GarsalinSDK.Globalization.Extensions;
using GarsalinSDK.Globalization.Interfaces;
using GarsalinSDK.Graphics.Common.Helpers;
using GarsalinSDK.IO;
using GarsalinSDK.Interfaces;
using GarsalinSDK.MVVM.BaseImplementations;
using GarsalinSDK.MVVM.BaseImplementations.EventArguments;
using GarsalinSDK.MVVM.BaseImplementations.Options;
using GarsalinSDK.MVVM.BaseImplementations.Plugins;
using GarsalinSDK.MVVM.Enums;
using GarsalinSDK.MVVM.Interfaces;
using GarsalinSDK.MVVM.Windows;
using GarsalinSDK.MVVM.Windows.Collections;
using GarsalinSDK.Network;
using GarsalinSDK.Network.Abstraction;
using GarsalinSDK.Network.Abstraction.Http;
using GarsalinSDK.Network.Abstraction.Serial;
using GarsalinSDK.Network.Abstraction.Udp;
using GarsalinSDK.Network.Abstraction.Zmq;
using GarsalinSDK.Network.Arguments;
using GarsalinSDK.Network.EventArguments;
using GarsalinSDK.Network.Extensions;
using GarsalinSDK.Network.Helpers;
using GarsalinSDK.Network.Interfaces;
using GarsalinSDK.Network.Messages;
using GarsalinSDK.PackageManager;
using GarsalinSDK.PackageManager.Package;
using GarsalinSDK.Plugins;
using GarsalinSDK.PrivateSecurity;
using GarsalinSDK.Security;
using GarsalinSDK.Speaker;
using GarsalinSDK.Speaker.Managers;
using GarsalinSDK.Threading.Statuses;
using GarsalinSDK.Utilities;
using GarsalinSDK.Versioning;
using GarsalinSDK.WebSDK.CloudProjects;
using GarsalinSDK.WebSDK.OAuth.Models.Expressions;
using GarsalinSDK.Wrapper.Audinate;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using File = System.IO.File;
using Path = System.IO.Path;
using System.Xml;
using Armonia.Common.Localization;
using GarsalinSDK.Events.Manager;
using Armonia.Definition;
using Armonia.UI.ViewModels;
using Armonia.UI.ViewModels.Shell;
using Armonia.UI.Views.Shell;
using GarsalinSDK.Images;
using GarsalinSDK.Wrapper.Zeroconf;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using Caliburn.Micro;
using Newtonsoft.Json;
using System.Reflection;
using Armonia.Common.Settings;
using Armonia.Common;
using System.Net.NetworkInformation;
using Armonia.UI.Notifications;
using Armonia.UI.Views.Misc;
using Armonia.UI.ViewModels.Misc;
using Armonia.UI.ViewModels;
using Armonia;
using Armonia.UI.ViewModels.Misc.Settings;
using GarsalinSDK.Network.Sampling;
using GarsalinSDK.Audio.Common.Claims;
using GarsalinSDK.WebSDK.OAuth.Interfaces;
using GarsalinSDK.WebSDK.OAuth.Models;
using GarsalinSDK.Audio.Entities.Status.Presets;
using GarsalinSDK.Speaker.ActualSpeaker;
using Armonia.UI.Notifications.Info;
using Armonia.Model.Managers;
using Armonia.UI;
using Armonia.UI.Shell;
using GarsalinSDK.MVVM.BaseHostApplication;
using GarsalinSDK.Audio.Common.Equalizers.Interfaces;
using GarsalinSDK.Audio.Common.Helper;
using GarsalinSDK.Audio.Common.InstallSys.Discovery;
using GarsalinSDK.Audio.Entities;
using GarsalinSDK.Audio.Entities.Interfaces;
using GarsalinSDK.Audio.Entities.Status;
using GarsalinSDK.Audio.Entities.RoutingLayout;
using GarsalinSDK.Collections.ObjectModel;
using GarsalinSDK.Collections.Threading;
using GarsalinSDK.Configuration;
using GarsalinSDK.Controls.Layout;
using GarsalinSDK.Wrapper.Audinate.Events;
using GarsalinSDK.Wrapper.Audinate.Models;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using EventManager = GarsalinSDK.Events.Manager.EventManager;
using LogManager = GarsalinSDK.Diagnostics.Logging.LogManager;

namespace Armonia.Model
{
    public sealed partial class Host : WithPlugins, IHostApplication, IProtocolHandlerPluginHost, IPluginHost, IEntityModelPluginHost, IProvidePresetsDirectory, IAccessManagerHost, IPluginHostSupportPluginsAutomations, IDesynchHandler, IProvideCustomCurves, System.ComponentModel.INotifyPropertyChanged, ISupportDataMining, IProvideCurvesAnalyzersManager, INetworkSettingsHost, IExceptionHandler, ITrackedEventHandler, IAudioPluginHost, IEntitySystemProvider<AudioSystem>, IEntitySystemProvider, IHandleDesynchWindow, IHostUserInfo, IEventDefinitionProvider, IProvideSessionId, IArmoniaHostApplication, IAutoSaveHost, ISupportEventDrivenCondition, IProvideSpeakerMateSettings
    {
        public event EventHandler<EventArgs> DesynchActionChanged;
        public event EventHandler<CancellableEventArgsWrapper<DesynchHandlingMode>> DesynchActionChanging;
        public event EventHandler<PluginHostPluginsAutomationsReadyEventArgs> OnPluginsAutomationsReady;
        public event EventHandler SpeakerMateSettingsChanged;
        public double SpeakerMateCarrierVoltage
        {
            get { return Settings.Data.SpeakerMateCarrierVoltage; }
            set
            {
                // Values closer than 0.00001 count as unchanged, so tiny floating-point
                // differences raise no event. For example, going from 48.0 to 48.000005 is
                // ignored, while going to 48.1 stores the value and raises
                // SpeakerMateSettingsChanged.
                if (Math.Abs(Settings.Data.SpeakerMateCarrierVoltage - value) < 0.00001)
                    return;
                Settings.Data.SpeakerMateCarrierVoltage = value;
                SpeakerMateSettingsChanged?.Invoke(this, EventArgs.Empty);
            }
        }


        public double SpeakerMateMinMeasuredVoltage
        {
            get { return Settings.Data.SpeakerMateMinMeasuredVoltage; }
            set
            {
                // Uses the same 0.00001 tolerance as SpeakerMateCarrierVoltage, and both raise the
                // same shared SpeakerMateSettingsChanged event, so a listener cannot tell which of
                // the two values changed.
                if (Math.Abs(Settings.Data.SpeakerMateMinMeasuredVoltage - value) < 0.00001)
                    return;
                Settings.Data.SpeakerMateMinMeasuredVoltage = value;
                SpeakerMateSettingsChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Built once in the constructor in this order: the plugins Presets folder if it exists,
        /// then the app-data Presets folder (always present), then the macOS bundle Presets folder
        /// when the app is bundled and that folder exists.
        /// </summary>
        public string[] PresetsDirectories { get; private set; }
        /// <summary>
        /// Follows the same order as PresetsDirectories: the Oem folder under the base path if it
        /// exists, the app-data Oem folder (always created), then the bundle Oem folder on a
        /// bundled macOS app.
        /// </summary>
        public string[] AppOemDirectories { get; private set; }

        /// <summary>
        /// File names only; each is joined with Info.AppDataDirectory by the event manager and
        /// event notification initializers.
        /// </summary>
        private const string DEFAULT_LOG_FILE_NAME = "EventLog.xml";
        private const string DEFAULT_NOTIFICATION_FILE_NAME = "EventsNotificationSettings.xml";
        private const string DEFAULT_UNSENTVENTS_FILE_NAME = "UnsentEvents.xml";

        public string UserEmail { get; set; }

        /// <summary>
        /// Read by OnDesynchCatch on thread-pool threads to choose how a desynchronized entity is
        /// handled. It changes only through the DesynchAction setter.
        /// </summary>
        private DesynchHandlingMode m_desynchAction;
        private bool m_pluginsAutomationsExecuted = false;
        /// <summary>
        /// Holds desynchronized entities waiting for the user while AggregateDesynchs is on. It is
        /// emptied by FireAggregatedDesynchs, by a DesynchAction switch to Request or UseLocal, and
        /// per entity by OnLinkDown. Every access takes its write lock.
        /// </summary>
        private ThreadSafeList<DesynchEntityWrapper> m_aggregatedDesynchs;
        private bool m_aggregateDesynchs;
        /// <summary>
        /// Deserialized from the JSON in Settings.Data.ActiveNetworkInterfaces at construction. A
        /// null list means no interface has been configured, and InitializeLinkManagers then
        /// enables every network interface.
        /// </summary>
        private List<NetworkSettings> m_activeNetworkInterfaces;
        /// <summary>
        /// Ordered list of interface ids. ResetDanteInterface flags the first of them that matches
        /// a present NIC, and InitializeLinkManagers starts Dante discovery on those that are
        /// available.
        /// </summary>
        private List<string> m_danteNetworksIds;
        public bool AggregateDesynchs
        {
            get { return m_aggregateDesynchs; }
            set
            {
                // Turning aggregation off flushes the queue at once, so no desynchronization stays
                // hidden after the user stops batching them. Turning it on only starts queuing.
                if (value == m_aggregateDesynchs) return;
                m_aggregateDesynchs = value;
                OnPropertyChanged("AggregateDesynchs");
                if (!m_aggregateDesynchs)
                    FireAggregatedDesynchs();
            }
        }

        private DataMiningManager m_dataMiningManager;
        private TrackedInformations m_TrackedInfos;
        private const string ARMONIA_BETATESTER_CLAIM_KEY = "ARMONIAPLUS";
        private const string ARMONIA_BETATESTER_CLAIM_VALUE = "betatester";
        /// <summary>
        /// The expression is satisfied either by the claim key carrying the plain tester value or
        /// the value with the global version (formatted with ToString(2)) appended, or by the
        /// research-and-development claim, because ClaimExpression.Any joins the two alternatives.
        /// </summary>
        public static readonly ClaimExpression BetaTesterClaimExpression = ClaimExpression.Any(ClaimExpression.Requires(ARMONIA_BETATESTER_CLAIM_KEY, ARMONIA_BETATESTER_CLAIM_VALUE, $"{ARMONIA_BETATESTER_CLAIM_VALUE}{VersionHandler.GlobalVersion.ToString(2)}"), KnownClaims.ResearchAndDevelopment);

        public TrackedInformations TrackedInfos
        {
            get { return m_TrackedInfos; }
        }

        /// <summary>
        /// Keyed by flow name, so a flow reported again under the same name replaces the earlier
        /// entry. It is written from Dante callbacks and read at exit, and both sides lock on the
        /// dictionary itself.
        /// </summary>
        private readonly Dictionary<string, AES67Flow> m_discoveredAesFlows = new Dictionary<string, AES67Flow>();

        #region IProtocolHandlerPluginHost Members

        /// <summary>
        /// Resolved on every read through AudioSystem. AudioSystem is assigned only in
        /// InitializeAudioSystem, so this must not be read before that method has run.
        /// </summary>
        ProtocolManager IProtocolHandlerPluginHost.ProtocolManager { get { return AudioSystem.CommunicationManager.ProtocolManager; } }

        #endregion

        public bool IsRunning
        {
            get { return m_isRunning; }
            set
            {
                // Raises PropertyChanged only on a real change. AfterInnerStartup sets the flag to
                // true and OnExit sets it to false.
                if (value == m_isRunning)
                    return;
                m_isRunning = value;
                OnPropertyChanged("IsRunning");
            }
        }

        #region IEntityModelPluginHost Members

        /// <summary>
        /// Like the protocol manager above, this reads AudioSystem at call time and needs
        /// InitializeAudioSystem to have run first.
        /// </summary>
        EntityModelManager IEntityModelPluginHost.ModelManager { get { return AudioSystem.ModelManager; } }

        #endregion

        public AudioSystem AudioSystem { get; private set; }

        public string MainLayoutFilePath { get; private set; }
        public string StartupPawPath { get; private set; }

        public DesynchHandlingMode DesynchAction
        {
            get { return m_desynchAction; }
            set
            {
                if (value == m_desynchAction)
                    return;

                // The handler is copied to a local first so that a subscriber removed on another
                // thread between the null check and the call cannot cause a null invocation.
                var changingEvtTmp = DesynchActionChanging;
                if (changingEvtTmp != null)
                {
                    // Each changing subscriber sees the proposed mode and can set Cancel. If any
                    // of them cancels, the field, the changed event and the queued desynchs all
                    // stay as they were.
                    var wrapper = new CancellableEventArgsWrapper<DesynchHandlingMode>(value);
                    changingEvtTmp(this, wrapper);

                    if (wrapper.Cancel)
                        return;
                }

                m_desynchAction = value;
                DesynchActionChanged?.Invoke(this, EventArgs.Empty);

                // Switching to an automatic mode also settles every desynch already queued.
                // Request reads each entity back from the device and UseLocal pushes the local
                // state to it. Switching to MessageBox leaves the queue untouched for a later
                // FireAggregatedDesynchs.
                if (m_desynchAction == DesynchHandlingMode.Request)
                {
                    using (var locker = m_aggregatedDesynchs.Lock.CreateWriteToken())
                    {
                        locker.Acquire();

                        foreach (var entityDesynched in m_aggregatedDesynchs)
                        {
                            // The wrapper's entity is cast with as, so an entity that is not a
                            // SynchronizableEntity becomes null and forceReadEntity returns at
                            // once, skipping it silently.
                            forceReadEntity(entityDesynched.Entity as SynchronizableEntity);
                        }
                        // Cleared inside the same write lock as the loop, so no concurrent Add
                        // from OnDesynchCatch lands between processing and clearing.
                        m_aggregatedDesynchs.Clear();
                    }
                }
                else if (m_desynchAction == DesynchHandlingMode.UseLocal)
                {
                    using (var locker = m_aggregatedDesynchs.Lock.CreateWriteToken())
                    {
                        locker.Acquire();

                        foreach (var entityDesynched in m_aggregatedDesynchs)
                        {
                            // Uses the same silent skip for entities that are not
                            // SynchronizableEntity, but pushes the local state instead of reading
                            // the remote one.
                            forceSendEntity(entityDesynched.Entity as SynchronizableEntity);
                        }
                        m_aggregatedDesynchs.Clear();
                    }
                }
            }
        }

        public int AutoSavesMaxFiles
        {
            get { return Settings.Data.AutoSaveMaxFiles; }
            set
            {
                // Writes Settings.Data directly with no range check or change notification. The
                // value reaches disk only when the settings are saved.
                Settings.Data.AutoSaveMaxFiles = value;
            }
        }

        public List<NetworkSettings> ActiveNetworkInterfaces
        {
            get { return m_activeNetworkInterfaces; }
            set
            {
                // The in-memory list and its JSON copy in Settings.Data are kept in step.
                // Assigning null stores the JSON text null, which
                // initializeActiveNetworkInterfaces reads back as a null list on the next start.
                m_activeNetworkInterfaces = value;
                var serializedNetworkInterfaces = JsonConvert.SerializeObject(m_activeNetworkInterfaces);
                Settings.Data.ActiveNetworkInterfaces = serializedNetworkInterfaces;
            }
        }

        public List<string> DanteNetworksIds
        {
            get{ return m_danteNetworksIds; }
            set
            {
                // Stored the same way as ActiveNetworkInterfaces, as JSON in Settings.Data. The
                // new ids take effect on the Dante interface the next time ResetDanteInterface
                // runs, for example after a NIC change.
                m_danteNetworksIds = value;
                var serializedDanteNetworksIds = JsonConvert.SerializeObject(m_danteNetworksIds);
                Settings.Data.DanteNetworksIds = serializedDanteNetworksIds;
            }
        }

        public int AutoSavesDelay
        {
            get { return Settings.Data.AutoSaveDelay; }
            set
            {
                Settings.Data.AutoSaveDelay = value;
            }
        }

        public string FFMpegBinaryPath
        {
            get { return Settings.Data.FFMpegBinaryPath; }
            set
            {
                Settings.Data.FFMpegBinaryPath = value;
            }
        }

        public bool GarsalinArmoniaPlusServerEnabled
        {
            get { return Settings.Data.GarsalinArmoniaPlusServerEnabled; }
            set
            {
                Settings.Data.GarsalinArmoniaPlusServerEnabled = value;
            }
        }

        public int SpeakerMateRefreshInterval
        {
            get { return Settings.Data.SpeakerMateRefreshInterval; }
            set
            {
                Settings.Data.SpeakerMateRefreshInterval = value;
            }
        }

        public SpeakerMateRefreshMode SpeakerMateRefreshMode
        {
            // The mode is stored as an int in the settings and cast back here, so an int with no
            // matching enum member is returned as-is without validation.
            get { return (SpeakerMateRefreshMode)Settings.Data.SpeakerMateRefreshMode; }
            set
            {
                Settings.Data.SpeakerMateRefreshMode = (int)value;
            }
        }
        public string AutoSavesDirectory { get; private set; }
        public string TemplatesDirectory { get; private set; }
        public string GuidRegisterFilePath { get; private set; }
        /// <summary>
        /// Returns the process-wide AccessManager singleton rather than an instance owned by this
        /// host.
        /// </summary>
        public IAccessManager AccessManager { get { return GarsalinSDK.Security.AccessManager.Instance; } }

        internal SettingsManager<ArmoniaSettings> Settings { get; }
        private bool m_isEqInteractionEnabled = true;

        /// <summary>
        /// The order of the steps matters: Settings must be set first because later steps read
        /// Settings.Data, and AutoSavesDirectory must exist before initializeRecentFileManager
        /// excludes it. The event manager must be started before the notification manager monitors
        /// it. Any exception is logged with its stack and rethrown, so no half-built host is
        /// returned.
        /// </summary>
        internal Host(IFileTypeManager fileTypeManager, IApplicationInfo appInfo, SettingsManager<ArmoniaSettings> settings)
            : base(appInfo)
        {
            try
            {
                Settings = settings;
                NetworkDiscoveryHelper.Istance.Options = NetworkDiscoveryHelper.DiscoveryOptions.None;
                // This runs before m_aggregatedDesynchs is created. That is allowed because the
                // setter touches the queue only for Request and UseLocal, never for MessageBox.
                DesynchAction = DesynchHandlingMode.MessageBox;
                m_aggregatedDesynchs = new ThreadSafeList<DesynchEntityWrapper>();
                m_customCurves = new BindableCollection<ICustomCurve>();
                CustomCurves = new ReadOnlyCaliburnBindableCollection<ICustomCurve>(m_customCurves);
                m_selectedCustomCurves = new BindableCollection<ICustomCurve>();
                SelectedCustomCurves = new ReadOnlyCaliburnBindableCollection<ICustomCurve>(m_selectedCustomCurves);
                LastEqCurves = new ThreadSafeObservableDictionary<string, IBaseCurve>();
                m_lastSelectedEqId = string.Empty;
                StartupPawPath = string.Empty;
                // The Append calls build a lazy sequence, which ToArray materializes below once
                // the platform-specific entries have been added.
                var presetsDirectories = Enumerable.Empty<string>();
                // This is the Presets folder under the plugins directory; it is added only if it
                // exists. The app-data folder is always created and added.
                var pluginsPresetsDirectory = Path.Combine(PluginsDirectory, "Presets");
                if (System.IO.Directory.Exists(pluginsPresetsDirectory))
                    presetsDirectories = presetsDirectories.Append(pluginsPresetsDirectory);
                var presetsAppDataDirectory = Path.Combine(Info.AppDataDirectory, "Presets");
                // Ensure creates the folder when it is missing, so the app-data entry is always a
                // usable directory even on a first run.
                GarsalinSDK.IO.Directory.Ensure(presetsAppDataDirectory);
                presetsDirectories = presetsDirectories.Append(presetsAppDataDirectory);

                var appOems = Enumerable.Empty<string>();
                var appOemDir = Path.Combine(Info.BasePath, "Oem");
                if (System.IO.Directory.Exists(appOemDir))
                    appOems = appOems.Append(appOemDir);
                var oemAppDataDirectory = Path.Combine(Info.AppDataDirectory, "Oem");
                GarsalinSDK.IO.Directory.Ensure(oemAppDataDirectory);
                appOems = appOems.Append(oemAppDataDirectory);

                // Bundle resources are searched only on a bundled macOS app, and only after the
                // plugins and app-data folders, so they come last in both arrays.
                if (OperatingSystem.IsMacOS())
                {
                    var bundle = Info.MacOSBundleInfo;
                    if (bundle.IsBundled())
                    {
                        bundle = Info.MacOSBundleInfo;
                        var presetsBundlePath = Path.Combine(bundle.ResourcesDirectory, "Presets");
                        if (System.IO.Directory.Exists(presetsBundlePath))
                            presetsDirectories = presetsDirectories.Append(presetsBundlePath);
                        bundle = Info.MacOSBundleInfo;
                        var oemBundlePath = Path.Combine(bundle.ResourcesDirectory, "Oem");
                        if (System.IO.Directory.Exists(oemBundlePath))
                            appOems = appOems.Append(oemBundlePath);
                    }
                }

                PresetsDirectories = presetsDirectories.ToArray();
                // Each directory is logged on its own line, joined with a newline, so the order
                // used for lookups can be checked in the trace.
                LogManager.WriteTrace($"Presets directories '{string.Join('\n', PresetsDirectories)}'");
                AppOemDirectories = appOems.ToArray();
                LogManager.WriteTrace($"Oem directories '{string.Join('\n', AppOemDirectories)}'");

                AutoSavesDirectory = Path.Combine(Info.AppDataDirectory, "AutoSaves");
                GarsalinSDK.IO.Directory.Ensure(AutoSavesDirectory);
                TemplatesDirectory = Path.Combine(Info.CommonDocsDirectory, "Templates");
                GarsalinSDK.IO.Directory.Ensure(TemplatesDirectory);
                MainLayoutFilePath = Path.Combine(Info.AppDataDirectory, "MainLayout.xml");
                // MainLayoutFilePath and GuidRegisterFilePath both live under the app-data
                // directory, and each goes through SettingsHelper.TryResetDefaultSettings before
                // use.
                SettingsHelper.TryResetDefaultSettings(MainLayoutFilePath);
                GuidRegisterFilePath = Path.Combine(Info.AppDataDirectory, "Guids.xml");
                SettingsHelper.TryResetDefaultSettings(GuidRegisterFilePath);
                
                //Init PackageManager
                PackageManager.Instance.Configure(this);

                //Registration of base custom actions
                InstallActionManager.Instance.RegisterAction<GarsalinSDK.Audio.Windows.InstallActions.LoadSpeakerPresetAction>();
                InstallActionManager.Instance.RegisterAction<GarsalinSDK.Audio.Windows.InstallActions.LoadActiveSpeakerPresetAction>();

                InstallActionManager.Instance.RegisterAction<GarsalinSDK.Audio.Windows.InstallActions.RefreshFpspkLibraryAction>();
                InstallActionManager.Instance.RegisterAction<GarsalinSDK.Audio.Windows.InstallActions.RefreshPspkLibraryAction>();
                InstallActionManager.Instance.RegisterAction<GarsalinSDK.Audio.Windows.InstallActions.RefreshSpkLibraryAction>();

                // Only non-release builds check for the two marker files in the working directory.
                // If either one exists, both cloud clients switch to their staging APIs. Release
                // builds always keep their default APIs.
                if (GarsalinSDK.Versioning.VersionHandler.Type != GarsalinSDK.Versioning.VersionType.Release)
                {
                    if (File.Exists("CloudProjectsClient.api") || File.Exists("CloudPlatformClient.api"))
                    {
                        CloudProjectsClient.Istance.CurrentApi = CloudProjectsClient.Api.Staging;
                        CloudPlatformClient.Instance.CurrentApi = CloudPlatformClient.Api.Staging;
                    }

                }

                // The JSON settings are deserialized here, long before InitializeAudioSystem reads
                // them to build link managers.
                initializeActiveNetworkInterfaces();
                InitializeFileTypeManager(fileTypeManager);
                initializeDataMining();
                initializeEventManager();
                initializeEventNotificationManager();
                initializeRecentFileManager();

                // Discovery is started on each analyzer right after registration, so all six
                // analyzers registered below begin looking for their peers during construction.
                CurvesAnalyzersManager = new AnalyzersManager();
                CurvesAnalyzersManager.RegisterAnalyzer(new GarsalinSDK.SmaartProtocol.Sapi.SapiCurvesAnalyzer());
                CurvesAnalyzersManager.RegisterAnalyzer(new GarsalinSDK.SmaartProtocol.Dapi.DapiCurvesAnalyzer());
                CurvesAnalyzersManager.RegisterAnalyzer(new GarsalinSDK.CurvesAnalyzer.Smaart.V4.Analyzers.SapiSuiteV4CurvesAnalyzer());
                CurvesAnalyzersManager.RegisterAnalyzer(new GarsalinSDK.CurvesAnalyzer.Smaart.V4.Analyzers.SapiSPLV4CurvesAnalyzer());
                CurvesAnalyzersManager.RegisterAnalyzer(new GarsalinSDK.CurvesAnalyzer.Smaart.V4.Analyzers.SapiLEV4CurvesAnalyzer());
                CurvesAnalyzersManager.RegisterAnalyzer(new GarsalinSDK.CurvesAnalyzer.Smaart.V4.Analyzers.SapiRTV4CurvesAnalyzer());
                foreach (var analyzer in CurvesAnalyzersManager.AvailableAnalyzers)
                    analyzer.Discovery();
            }
            catch (Exception ex)
            {
                LogManager.Write(LogMessageType.Error, "Error on Host constructor {0}", Environment.NewLine + ex);
                throw;
            }
        }

        protected override bool IsPluginTypeSupported(PluginToken token)
        {
            // A plugin token is accepted when its base type derives from any one of the eight
            // listed plugin base classes. Any other token is rejected.
            return typeof(ProtocolHandlerPlugin).IsAssignableFrom(token.BaseType) ||
                   typeof(EntityModelPlugin).IsAssignableFrom(token.BaseType) ||
                   typeof(CustomEntityModelPlugin).IsAssignableFrom(token.BaseType) ||
                   typeof(GarsalinSDK.Audio.Windows.FeaturePlugin).IsAssignableFrom(token.BaseType) ||
                   typeof(GarsalinSDK.Windows.Skinning.SkinPlugin).IsAssignableFrom(token.BaseType) ||
                   typeof(ProtocolExtensionPlugin).IsAssignableFrom(token.BaseType) ||
                   typeof(GarsalinSDK.Windows.Plugins.WpfResourcesPlugin).IsAssignableFrom(token.BaseType) ||
                   typeof(AudioSuitePlugin).IsAssignableFrom(token.BaseType);
        }

        private static void InitializeFileTypeManager(IFileTypeManager manager)
        {
            // Outside debug builds this returns null, so the legacy formats registered with it
            // stay import-only. For example, .paw3 can be opened in release but can only be
            // written in debug.
            FileTypeExportHandler debugOnly(FileTypeExportHandler handler) => VersionHandler.IsDebug ? handler : null;

            void register(string category, string extension, string description, FileTypeImportHandler importHandler, FileTypeExportHandler exportHandler, params Type[] types)
            {
                manager.Register(category, new FileTypeHandler(extension, description, importHandler, exportHandler, types), false);
            }

            // The system formats are tied to the export parameters and AudioSystemStatus, while
            // the entity formats accept either one status entity or a list of them.
            var systemType = typeof(AudioSystemV2Manager.ExportAudioSystemParams);
            var entityListType = typeof(IEnumerable<AudioSystemStatusEntity>);
            var entityType = typeof(AudioSystemStatusEntity);

            register("System", ".paw4", "Audio System file (ver. 4.0)", FileTypeManagerCallbacks.ImportAudioSystemV4, FileTypeManagerCallbacks.ExportAudioSystemV4, systemType, typeof(AudioSystemStatus));
            register("System", ".paw3", "Audio System file (ver. 3.0)", FileTypeManagerCallbacks.ImportAudioSystem, debugOnly(FileTypeManagerCallbacks.ExportAudioSystem), systemType, typeof(AudioSystemStatus));
            register("System", ".pawx", "Audio System file (ver. 2.0)", FileTypeManagerCallbacks.ImportAudioSystem, debugOnly(FileTypeManagerCallbacks.ExportAudioSystem), systemType, typeof(AudioSystemStatus));
            register("System", ".paw", "Audio System file (ver. 1.0)", FileTypeManagerCallbacks.ImportAudioSystem, debugOnly(FileTypeManagerCallbacks.ExportAudioSystemStatusInOldFormat), systemType, typeof(AudioSystemStatus));
            register("SystemTemplate", ".pawtpl2", "Audio System template (ver. 2.0)", FileTypeManagerCallbacks.ImportAudioSystemTemplateV2, FileTypeManagerCallbacks.ExportAudioSystemTemplateV2, systemType, typeof(AudioSystemStatus));
            register("SystemTemplate", ".pawtpl", "Audio System template", FileTypeManagerCallbacks.ImportAudioSystemTemplate, debugOnly(FileTypeManagerCallbacks.ExportAudioSystemTemplate), systemType, typeof(AudioSystemStatus));
            register("Entity", ".pam2", "Entity Preset file (ver. 2.0)", FileTypeManagerCallbacks.ImportEntityStatusTreeV2, FileTypeManagerCallbacks.ExportEntityStatusTreeV2, entityListType, entityType);
            register("Entity", ".pam", "Entity Preset file (ver. 1.0)", FileTypeManagerCallbacks.ImportEntityStatusTree, debugOnly(FileTypeManagerCallbacks.ExportEntityStatusTree), entityListType, entityType);
            // The Entity List category shares the .pam2 and .pam extensions with Entity but
            // registers no exporter, so lists can be imported from those files but not exported.
            register("Entity List", ".pam2", "Entity Preset file (ver. 2.0)", FileTypeManagerCallbacks.ImportEntityListStatusTreeV2, null, entityListType);
            register("Entity List", ".pam", "Entity Preset file (ver. 1.0)", FileTypeManagerCallbacks.ImportEntityListStatusTree, null, entityListType);

            // The benchmark formats are export-only and exist only in debug builds.
            if (VersionHandler.IsDebug)
            {
                register("System", ".pawbench", "Benchmark Audio System file", null, AudioSystemBenchmarks.ExportPaw, systemType, typeof(AudioSystemStatus));
                register("Entity", ".pambench", "Benchmark Entity Preset file", null, AudioSystemBenchmarks.ExportEntityStatus, entityListType, entityType);
                register("Entity List", ".pambench", "Benchmark Entity Preset file", null, AudioSystemBenchmarks.ExportEntityStatus, entityListType);
            }

            register("Speaker", ".spk", "Multi-Ways Speaker Preset file", FileTypeManagerCallbacks.ImportStatusTree, FileTypeManagerCallbacks.ExportStatusTree, entityType);
            register("SpeakerV2", ".spk2", "Multi-Ways Speaker Preset V2 file", FileTypeManagerCallbacks.ImportSpeakerV2, FileTypeManagerCallbacks.ExportSpeakerV2, typeof(SpeakerConfiguration));
            register("SpeakerV2", ".spk3", "Multi-Ways Speaker Preset V3 file", FileTypeManagerCallbacks.ImportSpeakerV3, FileTypeManagerCallbacks.ExportSpeakerV3, typeof(SpeakerConfiguration));
            register("Channel", ".chp2", "Audio Channel Preset file (ver. 2.0)", FileTypeManagerCallbacks.ImportEntityStatusTreeV2, FileTypeManagerCallbacks.ExportEntityStatusTreeV2, entityType);
            register("Channel", ".chp", "Audio Channel Preset file (ver. 1.0)", FileTypeManagerCallbacks.ImportStatusTree, debugOnly(FileTypeManagerCallbacks.ExportStatusTree), entityType);
            register("Input Equalizer", ".iqp2", "Input Equalizer Preset file (ver. 2.0)", FileTypeManagerCallbacks.ImportEntityStatusTreeV2, FileTypeManagerCallbacks.ExportEntityStatusTreeV2, entityType);
            register("Input Equalizer", ".iqp", "Input Equalizer Preset file (ver. 1.0)", FileTypeManagerCallbacks.ImportStatusTree, debugOnly(FileTypeManagerCallbacks.ExportStatusTree), entityType);
            register("Output Equalizer", ".oqp2", "Output Equalizer Preset file (ver. 2.0)", FileTypeManagerCallbacks.ImportEntityStatusTreeV2, FileTypeManagerCallbacks.ExportEntityStatusTreeV2, entityType);
            register("Output Equalizer", ".oqp", "Output Equalizer Preset file (ver. 1.0)", FileTypeManagerCallbacks.ImportStatusTree, debugOnly(FileTypeManagerCallbacks.ExportStatusTree), entityType);
            register("PreOutput Equalizer", ".poqp2", "PreOutput Equalizer Preset file (ver. 2.0)", FileTypeManagerCallbacks.ImportEntityStatusTreeV2, FileTypeManagerCallbacks.ExportEntityStatusTreeV2, entityType);
            register("PreOutput Equalizer", ".poqp", "PreOutput Equalizer Preset file (ver. 1.0)", FileTypeManagerCallbacks.ImportStatusTree, debugOnly(FileTypeManagerCallbacks.ExportStatusTree), entityType);
            register("Harmonics", ".hrm", "Harmonics Preset file (ver. 2.0)", FileTypeManagerCallbacks.ImportEntityStatusTreeV2, FileTypeManagerCallbacks.ExportEntityStatusTreeV2, entityType);
            register("Harmonics", ".hrm", "Harmonics Preset file (ver. 1.0)", FileTypeManagerCallbacks.ImportStatusTree, debugOnly(FileTypeManagerCallbacks.ExportStatusTree), entityType);
            register("PackageManagement", ".apkg", "Armonia Package file", FileTypeManagerCallbacks.ImportPackage, null, typeof(PackageManifest));
            register("Input Channel", ".icp2", "Input Channel Preset file (ver. 2.0)", FileTypeManagerCallbacks.ImportEntityStatusTreeV2, FileTypeManagerCallbacks.ExportEntityStatusTreeV2, entityType);
            register("Input Channel", ".icp", "Input Channel Preset file (ver. 1.0)", FileTypeManagerCallbacks.ImportStatusTree, debugOnly(FileTypeManagerCallbacks.ExportStatusTree), entityType);
            register("Output Channel", ".ocp2", "Output Channel Preset file (ver. 2.0)", FileTypeManagerCallbacks.ImportEntityStatusTreeV2, FileTypeManagerCallbacks.ExportEntityStatusTreeV2, entityType);
            register("Output Channel", ".ocp", "Output Channel Preset file (ver. 1.0)", FileTypeManagerCallbacks.ImportStatusTree, debugOnly(FileTypeManagerCallbacks.ExportStatusTree), entityType);
            register("PreOutput Channel", ".pocp2", "PreOutput Channel Preset file (ver. 2.0)", FileTypeManagerCallbacks.ImportEntityStatusTreeV2, FileTypeManagerCallbacks.ExportEntityStatusTreeV2, entityType);
            register("PreOutput Channel", ".pocp", "PreOutput Channel Preset file (ver. 1.0)", FileTypeManagerCallbacks.ImportStatusTree, debugOnly(FileTypeManagerCallbacks.ExportStatusTree), entityType);
        }

        private static CultureInfo GetCultureInfo(string cultureName)
        {
            // A null or empty name falls back to the current thread's culture. An unknown
            // non-empty name is passed straight to CultureInfo.GetCultureInfo.
            if (!string.IsNullOrEmpty(cultureName))
                return CultureInfo.GetCultureInfo(cultureName);

            return Thread.CurrentThread.CurrentCulture;
        }

        private void initializeActiveNetworkInterfaces()
        {
            // An empty or missing setting deserializes to null. InitializeLinkManagers handles a
            // null ActiveNetworkInterfaces, and both it and ResetDanteInterface a null DanteNetworksIds.
            m_activeNetworkInterfaces = JsonConvert.DeserializeObject<List<NetworkSettings>>(Settings.Data.ActiveNetworkInterfaces);
            m_danteNetworksIds = JsonConvert.DeserializeObject<List<string>>(Settings.Data.DanteNetworksIds);
        }

        private void initializeDataMining()
        {
            // The install id is kept encrypted in the app-data folder and reused on every run, so
            // tracked data from one machine shares the same id.
            var installIdPath = Path.Combine(Info.AppDataDirectory, "install_id");
            string installId = null;
            byte[] decrypted;
            if (File.Exists(installIdPath) && Cypher.Decrypt(installIdPath, out decrypted))
                installId = Encoding.UTF8.GetString(decrypted);

            // A missing file, a failed decrypt or blank content all lead here. A new GUID is then
            // encrypted over the old file, so the next run reads that GUID back.
            if (string.IsNullOrWhiteSpace(installId))
            {
                installId = Guid.NewGuid().ToString();
                Cypher.Encrypt(Encoding.UTF8.GetBytes(installId), installIdPath);
            }

            // The screen size is taken from the primary screen when the host is created, so later
            // resolution changes do not update it.
            m_TrackedInfos = new TrackedInformations(installId, Info.Version, Info.BuildType.ToString(),
                                                     EnvironmentInfo.GetProcessorsInfo(),
                                                     EnvironmentInfo.GetMemoryInfo(),
                                                     new ScreenInfo(System.Windows.SystemParameters.PrimaryScreenWidth, System.Windows.SystemParameters.PrimaryScreenHeight));

            // TrackedInfos must be set before this manager is created. SessionId and the Signal
            // methods rely on it from then on.
            m_dataMiningManager = new DataMiningManager(this);
        }

        private void initializeEventManager()
        {
            EventManager.Istance.SetEventLogPath(Path.Combine(Info.AppDataDirectory, DEFAULT_LOG_FILE_NAME));
            EventManager.Istance.StartMonitoring(this);
        }

        private void initializeEventNotificationManager()
        {
            EventNotificationManager.Instance.SetTargetsStorePath(Path.Combine(Info.AppDataDirectory, DEFAULT_NOTIFICATION_FILE_NAME));
            EventNotificationManager.Instance.SetUnsentEventsStorePath(Path.Combine(Info.AppDataDirectory, DEFAULT_UNSENTVENTS_FILE_NAME));
            // The notification manager follows EventManager.Istance, which initializeEventManager
            // has already pointed at its log file and started.
            EventNotificationManager.Instance.StartMonitoring(EventManager.Istance);
        }

        private void initializeRecentFileManager()
        {
            // Files under the auto-save folder, the local cloud-projects folder and the temp
            // folder are excluded from the recent-files list. Ordinary user files are the only
            // ones recorded.
            RecentFileManager.Istance.SetExcludePaths(new []{AutoSavesDirectory, GarsalinSDK.Audio.Projects.Cloud.CloudProjectsManager.SetLocalCloudPath(this), TempManager.GetTempFolder()}.ToList());
            RecentFileManager.Istance.SetRecentStorePath(Info.AppDataDirectory);
        }

        public override void Shutdown(Int32 exitCode, bool isForceful)
        {
            Bootstrapper<IShell, Host>.Shutdown(exitCode, isForceful);
        }

        protected override void AfterInnerStartup(string[] args)
        {
            base.AfterInnerStartup(args);
            // Initializing the deny-listed amplifiers runs on a background task, so startup does
            // not wait for it. IsRunning turns true before that work finishes.
            Task.Factory.StartNew(DenyListedAmplifiersManager.Instance.EnsureIsInitialized);
            IsRunning = true;

            // The event is raised through FireEvent after IsRunning is set, so subscribers of
            // RaiseEvent see the host already marked as running.
            FireEvent(true, "{8ED0EB72-5235-44fa-8408-F7D0CF774605}");
        }

        public void StartPluginsAutomations()
        {
            // The flag makes the ready event fire at most once per process. Later calls return
            // without notifying anyone.
            if (m_pluginsAutomationsExecuted)
                return;

            m_pluginsAutomationsExecuted = true;
            OnPluginsAutomationsReady?.Invoke(this, new PluginHostPluginsAutomationsReadyEventArgs());
        }

        public override void SignalStartupCompleted()
        {
            // Installed-system discovery starts before the base class announces that startup is
            // complete. OnExit stops it.
            InstSysDiscoveryManager.Instance.StartDiscovery();
            base.SignalStartupCompleted();
        }

        private CultureInfo EnsureCulture(ICultureHost cultureHost, CultureInfo culture)
        {
            // The culture is kept only when the application ships a localization for it. Otherwise
            // the host's default culture is returned and the fallback is logged at debug level.
            if (Info.GetAvailableLocalizations().Contains(culture))
                return culture;

            LogManager.Write(LogMessageType.Debug, $"No translation available for {culture.Name}, falling back to {cultureHost.DefaultCulture}");
            return cultureHost.DefaultCulture;
        }

        protected override void LogAdditionalMachineInformation()
        {
            try
            {
                // Only interfaces that are up and are Ethernet or Wi-Fi are logged. Loopback,
                // tunnel and down adapters are left out.
                foreach (NetworkInterface nic in NetworkInterfaceHelper.GetAllNetworkInterfaces().Where(current => current.OperationalStatus == OperationalStatus.Up &&
                                                                                                                    (current.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
                                                                                                                    current.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)))
                    LogManager.Write(LogMessageType.Debug, "Network : {0}", nic.ToInfoString());
            }
            catch (Exception e)
            {
                LogManager.Write(LogMessageType.Warning, "Could not enumerate network interfaces{0}", Environment.NewLine + e);
            }

            // Each enumeration has its own try block, so a failure listing network interfaces does
            // not stop the serial-port listing or the base class logging.
            try
            {
                foreach (String portName in System.IO.Ports.SerialPort.GetPortNames())
                    LogManager.Write(LogMessageType.Debug, "COM port: {0}", portName);
            }
            catch (Exception e)
            {
                LogManager.Write(LogMessageType.Warning, "Could not enumerate serial ports{0}", Environment.NewLine + e);
            }

            base.LogAdditionalMachineInformation();
        }

        private void InitializeAudioSystem()
        {
            // The values are parsed from fixed invariant-culture strings and clamped: the timeout
            // is 40 ms and the discovery delay 1.5 s, both floored at zero. The retries are 11
            // with a floor of 3, and the queue length is 4096000 with a floor of 500, so all four
            // pass their clamps unchanged.
            TimeSpan defaultTimeout = System.TimeSpan.Parse("00:00:00.0400000", CultureInfo.InvariantCulture).ClampMin(TimeSpan.Zero);
            TimeSpan discoveryDelay = System.TimeSpan.Parse("00:00:01.5000000", CultureInfo.InvariantCulture).ClampMin(TimeSpan.Zero);
            Int32 defaultRetries = 11.ClampMin(3);
            Int32 messageQueueLength = 4096000.ClampMin(500);
            LogManager.Write(LogMessageType.Debug, "Creating audio system ({0}, {1}, {2}, {3})", defaultTimeout, discoveryDelay, defaultRetries, messageQueueLength);
            AudioSystem = new AudioSystem(defaultTimeout, discoveryDelay, defaultRetries, messageQueueLength);

            NetworkInterfaceManager.RefreshAvailablePorts();

            // Handlers are attached before any link manager is added, so OnLinkManagerAdded sees
            // every manager created in InitializeLinkManagers.
            AttachEvents();
            ResetDanteInterface();
            InitializeLinkManagers();
            if (!String.IsNullOrEmpty(Settings.Data.KnownAddresses))
            {
                String[] knownAddresses = Settings.Data.KnownAddresses.Split(',');
                using (var wLock =  AudioSystem.CommunicationManager.KnownAddresses.Lock.CreateUpgradeableReadToken())
                {
                    wLock.Acquire();
                    foreach (String addr in knownAddresses)
                    {
                        IPAddress discoveryIp;
                        if (IPAddress.TryParse(addr.Split(':')[0], out discoveryIp))
                            AudioSystem.CommunicationManager.KnownAddresses.TryAdd(discoveryIp);
                    }
                }
            }
            // Communication starts only after the links and known addresses are in place. The
            // system mode manager is initialized last.
            AudioSystem.CommunicationManager.Start();
            SystemModeManager.Instance.Init();
        }

        private void AttachEvents()
        {
            AudioSystem audioSystem = AudioSystem;

            // Each link manager's Started and Stopped events are hooked in OnLinkManagerAdded and
            // unhooked in OnLinkManagerRemoved.
            audioSystem.CommunicationManager.LinkManagerAdded += OnLinkManagerAdded;
            audioSystem.CommunicationManager.LinkManagerRemoved += OnLinkManagerRemoved;

            audioSystem.CommunicationManager.RemoteEntityFound += OnRemoteEntityFound;
            audioSystem.CommunicationManager.RemoteEntityRemoved += OnRemoteEntityRemoved;
            audioSystem.CommunicationManager.BufferFlushed += OnBufferFlushed;
            audioSystem.CommunicationManager.InvalidMessageReceived += OnInvalidMessageReceived;
            audioSystem.CommunicationManager.MessageReceived += OnMessageReceived;
            audioSystem.CommunicationManager.MessageSent += OnMessageSent;
            audioSystem.CommunicationManager.MessageSendFailed += OnMessageSendFailed;
            audioSystem.CommunicationManager.MessageIgnored += OnMessageIgnored;
            audioSystem.CommunicationManager.MessageDiscarded += OnMessageDiscarded;
            audioSystem.CommunicationManager.UntranslatableMessageReceived += OnUntranslatableMessageReceived;

            audioSystem.CommunicationManager.RequestMessageTimedOut += OnRequestMessageTimedOut;
            audioSystem.CommunicationManager.RequestMessageFailed += OnRequestMessageFailed;

            NetworkInterfaceManager.NicDetails.CollectionChanged += nicDetails_CollectionChanged;

            audioSystem.EntityAdded += OnEntityAdded;
            audioSystem.EntityRemoved += OnEntityRemoved;
            audioSystem.EasySwapFailed += AudioSystem_EasySwapFailed;
            audioSystem.EasySwapSucceeded += AudioSystem_EasySwapSucceeded;

            GarsalinSDK.Audio.Projects.Cloud.CloudProjectsManager.Istance.Desynchronized += CloudProjectManager_Desynchronized;
        }

        private void AudioSystem_EasySwapSucceeded(object sender, (RemoteEntityWrapper oldEntity, RemoteEntityWrapper newEntity) e)
        {
            // After a successful swap the new entity's name is preferred, falling back to the old
            // one. The failure handler below uses the reverse order because the replacement may
            // never have been set up.
            var entityName = e.newEntity.Entity?.Name ?? e.oldEntity.Entity?.Name;
            var header = TextKeysArmoniaCommon.EasySwap.GetString();
            var content = string.Format(TextKeysArmoniaCommon.EasySwapSuccessFormat.GetString(), entityName, e.oldEntity.Serial, e.newEntity.Serial);
            IoC.Get<INotificationProvider>().ShowNotification(header, content, NotificationType.Infos);
        }
        private void AudioSystem_EasySwapFailed(object sender, (RemoteEntityWrapper oldEntity, RemoteEntityWrapper newEntity) e)
        {
            var entityName = e.oldEntity.Entity?.Name ?? e.newEntity.Entity?.Name;
            var header = TextKeysArmoniaCommon.EasySwap.GetString();
            var content = string.Format(TextKeysArmoniaCommon.EasySwapFailedFormat.GetString(), entityName, e.newEntity.Serial);
            IoC.Get<INotificationProvider>().ShowNotification(header, content, NotificationType.Errors);
        }

        private void CloudProjectManager_Desynchronized(object sender, GarsalinSDK.Audio.Projects.Cloud.EventsArgs.RefreshCloudDesyncEventArgs e)
        {
            foreach (var token in e.CloudProjects)
            {
                // Every desynchronized cloud project is resolved to its local copy, with no prompt
                // to the user.
                token.Result = GarsalinSDK.Audio.Projects.Enums.CloudProjectDesynchResult.TakeLocal;
            }
        }

        private void nicDetails_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            //Need to select an Interface as Dante Interface at each nic changes 
            ResetDanteInterface();
        }

        private void ResetDanteInterface()
        {
            // The NIC list is read under its read lock so the check and the search see one
            // consistent set of adapters.
            using (var locker = NetworkInterfaceManager.NicDetails.Lock.CreateReadToken())
            {
                locker.Acquire();

                // A NIC already flagged for Dante is kept as it is. Otherwise the first stored id
                // that matches a present NIC is flagged. For example, ids [A, B] with NICs [B, C]
                // flag B.
                if (NetworkInterfaceManager.NicDetails.Any(nc => nc.IsDanteInterface))
                    return;

                foreach (var id in m_danteNetworksIds ?? new List<string>())
                {
                    var nic = NetworkInterfaceManager.NicDetails.FirstOrDefault(nic => nic.ID == id);

                    if (nic is not null)
                    {
                        nic.IsDanteInterface = true;
                        return;
                    }
                }
            }
        }

        private void InitializeLinkManagers()
        {
            var linksAdded = new List<string>();

            // Read through the property, so a null setting becomes an empty list and no interface
            // is selected for Dante.
            List<string> danteInterfaces = DanteNetworksIds ?? new List<string>();

            if (OperatingSystem.IsMacOS() || OperatingSystem.IsLinux())
            {
                // On macOS and Linux an extra UDP link manager is bound to all interfaces on port
                // 12345, in addition to the per-interface links below.
                AnyInterfaceUdpLinkManager anyInterfaceUdpLinkManager = new(12345, 12345, AudioSystem.CommunicationManager);
                AudioSystem.CommunicationManager.AddLinkManager(anyInterfaceUdpLinkManager);
            }

            foreach (var netInterface in CommunicationManager.GetAvailableNetworkInterfaces())
            {
                // An interface gets links when no list is stored, when it is listed as active, or
                // when it is not listed at all. For example, with [{eth0, inactive}], eth0 gets no
                // links while eth1, being unlisted, does.
                if (ActiveNetworkInterfaces == null ||
                    ActiveNetworkInterfaces.Any(n => n.InterfaceId == netInterface.Id && n.Active) ||
                    ActiveNetworkInterfaces.All(n => n.InterfaceId != netInterface.Id))
                {
                    // Each address of an enabled interface gets three link managers: UDP on 8001
                    // with 8002, ZMQ on 7777 with 8004, and HTTP on 12345. Each carries the subnet
                    // mask and the interface's MAC address written with colons.
                    foreach (var addressInfo in CommunicationManager.GetAddressInformations(netInterface))
                    {
                        var udpLinkManager =
                            new UdpLinkManager(new IPEndPoint(addressInfo.Address, 8001), 8002, addressInfo.IPv4Mask,
                                               netInterface.GetPhysicalAddress().ToString(":"));
                        AudioSystem.CommunicationManager.AddLinkManager(udpLinkManager);

                        var zmqLinkManager =
                            new ZmqLinkManager(new IPEndPoint(addressInfo.Address, 7777), 8004, addressInfo.IPv4Mask,
                                               netInterface.GetPhysicalAddress().ToString(":"));
                        AudioSystem.CommunicationManager.AddLinkManager(zmqLinkManager);

                        var httpLinkManager = new HttpLinkManager(new IPEndPoint(addressInfo.Address, 12345), 12345,
                                                                                addressInfo.IPv4Mask,
                                                                                netInterface.GetPhysicalAddress().ToString(":"));
                        AudioSystem.CommunicationManager.AddLinkManager(httpLinkManager);
                    }
                }

                // Dante selection does not depend on the activation check above, so a Dante
                // interface is still passed to the Dante API when it has no UDP, ZMQ or HTTP
                // links. Windows identifies it by name and other platforms by id.
                if (danteInterfaces.Contains(netInterface.Id))
                    linksAdded.Add(OperatingSystem.IsWindows() ? netInterface.Name : netInterface.Id);
            }

            foreach (var portName in System.IO.Ports.SerialPort.GetPortNames())
            {
                // Serial ports are the opposite of network interfaces: they are used only when a
                // stored entry explicitly marks that port name as active, so a null list means no
                // serial link.
                if (ActiveNetworkInterfaces != null && ActiveNetworkInterfaces.Any(n => n.InterfaceId == portName && n.Active))
                {
                    var serialLinkManager = new SerialLinkManager(portName);
                    AudioSystem.CommunicationManager.AddLinkManager(serialLinkManager);
                }
            }

            // The handler is subscribed whether or not Dante starts, so flows reported by an API
            // started elsewhere are still recorded. OnExit unsubscribes it.
            DanteApiManager.Instance.AES67FlowAdded += Instance_AES67FlowAdded;

            // Discovery runs only when at least one Dante interface was found and the native
            // library is loaded. The API is initialized lazily, and a false return or an exception
            // is logged without stopping startup.
            if (linksAdded.Count > 0 && DanteApiManager.IsNativeLibraryLoaded)
            {
                if (!DanteApiManager.Instance.IsInitialized)
                    DanteApiManager.Instance.Initialize(null);

                try
                {
                    if (!DanteApiManager.Instance.Start(linksAdded))
                        LogManager.Write(LogMessageType.Error, "Dante API failed to start discovery on interfaces '{0}'", string.Join(", ", linksAdded));
                }
                catch (Exception ex)
                {
                    LogManager.Write(LogMessageType.Error,
                                        "Exception while starting the Dante API on interfaces '{0}'{1}", string.Join(", ", linksAdded), Environment.NewLine + ex);
                }
            }
            else if (linksAdded.Count > 0)
            {
                LogManager.Write(LogMessageType.Warning, "Dante API is not available on this platform (native library not loaded): skipping discovery on interfaces '{0}'", string.Join(", ", linksAdded));
            }
        }

        private void Instance_AES67FlowAdded(object sender, ValueEventArgs<AES67Flow> eventArgs)
        {
            // The lock is the same one manageTrackedData takes, so the dictionary cannot change
            // while the flow statistics are computed.
            lock (m_discoveredAesFlows)
                m_discoveredAesFlows[eventArgs.Value.Name] = eventArgs.Value;
        }

        private void OnLinkManagerAdded(object sender, LinkManagerAddedEventArgs args)
        {
            LogManager.Write(LogMessageType.Debug, "Link manager {0} has been added", args.Manager.UniqueId);

            // Hooking here and unhooking in OnLinkManagerRemoved keeps every manager subscribed
            // once for as long as it belongs to the communication manager.
            args.Manager.Started += OnLinkManagerStarted;
            args.Manager.Stopped += OnLinkManagerStopped;
        }

        private void OnLinkManagerRemoved(object sender, LinkManagerRemovedEventArgs args)
        {
            args.Manager.Started -= OnLinkManagerStarted;
            args.Manager.Stopped -= OnLinkManagerStopped;
            LogManager.Write(LogMessageType.Debug, "Link manager {0} has been removed", args.Manager.UniqueId);
        }

        private void OnLinkManagerStarted(object sender, LinkManagerStartedEventArgs args)
        {
            LogManager.Write(LogMessageType.Debug, "Link manager {0} has been started", args.Manager.UniqueId);
        }

        private void OnLinkManagerStopped(object sender, LinkManagerStoppedEventArgs args)
        {
            LogManager.Write(LogMessageType.Debug, "Link manager {0} has been stopped", args.Manager.UniqueId);
        }

        private void OnComponentsValueCoerced(object sender, ComponentsWithCoercedValueEventArgs e)
        {
            // The components are copied to a list because LogCoercedValues needs their count
            // before it walks them.
            LogCoercedValues(e.Entity, e.RemoteableComponents.ToList());
        }

        private void OnInitializationStarted(object sender, InitializationStartedEventArgs args)
        {
            LogManager.Write(LogMessageType.Debug, "Entity {0}: initialization started", args.Entity);
        }

        private void OnInitializationFailed(object sender, InitializationFailedEventArgs args)
        {
            LogManager.Write(LogMessageType.Error, "Entity {0}: initialization failed", args.Entity);
        }

        private void OnInitializationAborted(object sender, InitializationAbortedEventArgs args)
        {
            LogManager.Write(LogMessageType.Error, "Entity {0}: initialization aborted", args.Entity);
        }

        private void OnInitializationSucceeded(object sender, InitializationSucceededEventArgs args)
        {
            LogManager.Write(LogMessageType.Debug, "Entity {0}: initialization completed successfully", args.Entity);
        }

        private void OnRealignAborted(object sender, RealignAbortedEventArgs args)
        {
            LogManager.Write(LogMessageType.Error, "Entity {0}: realign aborted", args.Entity);
        }

        private void OnRealignFailed(object sender, RealignFailedEventArgs args)
        {
            LogManager.Write(LogMessageType.Error, "Entity {0}: realign failed ({1})", args.Entity, args.Command);

            // The user is asked whether to retry. Yes sets the behaviour to Retry, while any other
            // answer leaves whatever behaviour the raiser set, and the final choice is then logged
            // in lower case.
            var showMessageBox = IoC.Get<ShowMessageBox>();
            var msg = string.Format(LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.RealignFailedRetryQuestion), $" {args.Entity.RemoteableName.EditableState} ({args.Entity.Model.Name})");
            var title = LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.RealignFailedExclamation);
            if (showMessageBox(msg, title, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.Yes) == MessageBoxResult.Yes)
                args.Behaviour = RealignFailedBehaviour.Retry;

            LogManager.Write(LogMessageType.Error, "Entity {0}: realign {1}", args.Entity, args.Behaviour.ToString().ToLower());
        }

        private void OnRealignSucceeded(object sender, RealignSucceededEventArgs args)
        {
            LogManager.Write(LogMessageType.Debug, "Entity {0}: realign succeeded", args.Entity);
        }

        private void OnUntranslatableMessageReceived(object sender, UntraslatableMessageReceivedEventArgs args)
        {
            // The raw bytes are written as hex values separated by spaces inside braces, and only
            // when error logging is allowed.
            if (LogManager.Allows(LogMessageType.Error))
                LogManager.WriteNetworkTrace("Untranslatable data received through {0} {1}", args.Link, args.Data.ToSequenceString("{", "}", " ", ByteExtensions.ToHexString));
        }

        private void OnRequestMessageTimedOut(object sender, RequestMessageTimedOutEventArgs args)
        {
            // AvailableRetries is logged negated. The message is built only when verbose logging
            // is on, so the formatting costs nothing otherwise.
            if (LogManager.Allows(LogMessageType.Verbose))
                LogManager.WriteNetworkTrace("{{{0}}} Request [{1}]{2} has timed out [{3}, {4}]: {5}", args.Link, args.Request.MessageId,
                                                                                                                (args.Entity != null) ? " from " + args.Entity : string.Empty, -1 * args.AvailableRetries,
                                                                                                                args.Priority, args.Request);
        }

        private void OnRequestMessageFailed(object sender, RequestMessageFailedEventArgs args)
        {
            if ((args.Entity != null) && LogManager.Allows(LogMessageType.Verbose))
                LogManager.WriteNetworkTrace("{{{0}}} Request [{1}] from {2} has failed: {3}", args.Link, args.Request.MessageId, args.Entity, args.Request);
        }

        private void OnRealignStarted(object sender, RealignStartedEventArgs args)
        {
            LogManager.Write(LogMessageType.Debug, "Entity {0}: realign started", args.Entity);
        }

        private void OnEntityDesynchronized(object sender, DesynchronizedEventArgs args)
        {
            // The entity is logged on the raising thread, while the decision on how to handle it
            // goes to the thread pool so the raiser is not blocked by a dialog or a forced sync.
            var entity = (RemoteableEntity)sender;
            LogDesynchronizations(entity, args.Entries);
            ThreadPool.QueueUserWorkItem(OnDesynchCatch, entity);
            // Realign is cleared before returning, so the raiser sees null there. The action
            // chosen through DesynchAction is applied later by OnDesynchCatch instead.
            args.Realign = null;
        }

        private void OnDesynchCatch(object obj)
        {
            // DesynchAction is read when the work item runs, not when the event was raised, so a
            // mode change in between applies to entities that are already queued.
            switch (DesynchAction)
            {
                case DesynchHandlingMode.MessageBox:
                    // In dialog mode, read-from-remote is offered as the default action. The
                    // entity is either queued for a batched dialog or shown at once, depending on
                    // AggregateDesynchs.
                    var desynchEntityWrapper = new DesynchEntityWrapper((RemoteableEntity)obj, DesyncAction.ReadFromRemote);
                    if (AggregateDesynchs)
                        m_aggregatedDesynchs.Add(desynchEntityWrapper);
                    else
                        showDesynch(desynchEntityWrapper);
                    break;
                case DesynchHandlingMode.Request:
                    {
                        if (obj is SynchronizableEntity entity)
                        {
                            // A 100 ms pause comes before each forced sync. Entities that are not
                            // SynchronizableEntity are ignored in both automatic modes.
                            Thread.Sleep(100);
                            forceReadEntity(entity);
                        }
                        break;
                    }
                case DesynchHandlingMode.UseLocal:
                    {
                        if (obj is SynchronizableEntity entity)
                        {
                            Thread.Sleep(100);
                            forceSendEntity(entity);
                        }
                        break;
                    }
            }
        }

        internal static void forceReadEntity(SynchronizableEntity entity)
        {
            if (entity == null)
                return;
            // Reading from the device replaces local values, so the project is flagged as modified
            // first. Forced sends skip this step because the local state is unchanged.
            IoC.Get<IModificationManager>().SetIsModified(true, true);
            entity.ForceSynchronization(false);
        }

        internal static void forceSendEntity(SynchronizableEntity entity)
        {
            if (entity == null)
                return;
            // The true argument makes the forced sync send the local state, while forceReadEntity
            // passes false to read the remote one.
            entity.ForceSynchronization(true);
        }

        [Conditional("DEBUG")]
        private void DebugLogDesynchronizedEntries(RemoteableEntity entity, IEnumerable<DesynchronizationEntry> entries)
        {
            foreach (DesynchronizationEntry entry in entries)
            {
            }
        }

        private void LogDesynchronizations(RemoteableEntity entity, IEnumerable<DesynchronizationEntry> entries)
        {
            // Only the count of entries is logged at debug level. The full local-versus-remote
            // list follows as a single warning, one tab-indented line per entry.
            LogManager.Write(LogMessageType.Debug, "Entity {0}: local state desynchronized from remote (States: {1}), prompted user for action...",
                                                            entity, entries.Count());

            var sb = new StringBuilder();
            sb.AppendFormat("Entity {0} DESYNCHRONIZED state list (LocalValue != RemoteValue):", entity);
            sb.AppendLine();
            foreach (var entry in entries)
            {
                sb.AppendFormat("\t\t- {0} ({1} != {2})", entry.Description, entry.LocalValue, entry.RemoteValue);
                sb.AppendLine();
            }

            LogManager.Write(LogMessageType.Warning, sb.ToString());
        }

        private void LogCoercedValues(RemoteableEntity entity, ICollection<IRemoteableComponent> remoteableComponents)
        {
            // Built the same way as LogDesynchronizations, but the per-component list stays at
            // debug level and pairs each component path with its coerced and raw remote states.
            LogManager.Write(LogMessageType.Debug, "Entity {0}: remote value has been coerced (Components: {1})",
                                                            entity, remoteableComponents.Count);

            var sb = new StringBuilder();
            sb.AppendFormat("Entity {0} components with COERCED values list (RemoteState != RawRemoteState):", entity);
            sb.AppendLine();
            foreach (var remoteableComponent in remoteableComponents)
            {
                sb.AppendFormat("\t\t- {0} ({1} != {2})", remoteableComponent.GetComponentPath(), remoteableComponent.RemoteState, remoteableComponent.RawRemoteState);
                sb.AppendLine();
            }

            LogManager.Write(LogMessageType.Debug, sb.ToString());
        }

        private void OnLinkUp(object sender, LinkUpEventArgs args)
        {
            LogManager.Write(LogMessageType.Debug, "Communication link for {0} has gone up", args.Entity);
        }

        private void OnLinkDown(object sender, LinkDownEventArgs args)
        {
            LogManager.Write(LogMessageType.Debug, "Communication link for {0} has gone down", args.Entity);

            // Queued desynchs for an entity whose link went down are dropped, so no dialog is
            // later shown for a device that is no longer reachable.
            using (var locker = m_aggregatedDesynchs.Lock.CreateWriteToken())
            {
                locker.Acquire();
                var lst =  m_aggregatedDesynchs.Where(x => x.Entity == args.Entity).ToList();
                m_aggregatedDesynchs.RemoveRange(lst);
            }
        }

        private void OnMessageSent(object sender, OutgoingMessageSentEventArgs args)
        {
            // Meter traffic is left out of the trace, both messages that are always meters and
            // messages flagged as meters at run time, to keep frequent level updates from flooding
            // the log.
            if (LogManager.Allows(LogMessageType.Verbose) && !(args.Message is IMeterMessage))
                if (!(args.Message is ICanBeMeterMessage meter) || !meter.IsMeterMessage)
                    LogManager.WriteNetworkTrace("{{{0}}} Message{1} sent    : {2}", args.Link, (args.Entity != null) ? " to   " + args.Entity : string.Empty, args.Message);
        }

        private void OnMessageSendFailed(object sender, OutgoingMessageSendFailedEventArgs args)
        {
            if (LogManager.Allows(LogMessageType.Verbose))
                LogManager.WriteNetworkTrace("{{{0}}} Message{1} not sent: {2}", args.Link, (args.Entity != null) ? " to   " + args.Entity : string.Empty, args.Message);
        }

        private void OnMessageReceived(object sender, IncomingMessageReceivedEventArgs args)
        {
            if (LogManager.Allows(LogMessageType.Verbose) && !(args.Message is IMeterMessage))
                if (!(args.Message is ICanBeMeterMessage meter) || !meter.IsMeterMessage)
                    LogManager.WriteNetworkTrace("{{{0}}} Message from {1} received: {2}", args.Link, args.Entity, args.Message);
        }

        private void OnMessageDiscarded(object sender, MessageDiscardedEventArgs args)
        {
            // Discards that were already handled elsewhere are traced only when deep network
            // tracing is on.
            if (LogManager.Allows(LogMessageType.Verbose))
                if (!args.IsDiscardHandled || LogManager.DeepNetworkTrace)
                    LogManager.WriteNetworkTrace("{{{0}}} Message discarded: {1} - {2}", args.Link, args.Message, args.Details);
        }

        private void OnMessageIgnored(object sender, MessageIgnoredEventArgs args)
        {
            // Although written at warning level, this is logged only when verbose logging is also
            // allowed.
            if (LogManager.Allows(LogMessageType.Warning) && LogManager.Allows(LogMessageType.Verbose))
                LogManager.Write(LogMessageType.Warning, "{{{0}}} Message from {1} ignored ({2}): {3}", args.Link, args.Entity, args.Reason, args.Message);
        }

        private void OnInvalidMessageReceived(object sender, InvalidMessageReceivedEventArgs args)
        {
            if (LogManager.Allows(LogMessageType.Error))
            {
                // Only the Count bytes that start at Offset are copied, so the hex dump shows just
                // the invalid message and not the rest of the receive buffer.
                Byte[] buffer = new Byte[args.Count];
                Buffer.BlockCopy(args.Data, args.Offset, buffer, 0, args.Count);
                LogManager.Write(LogMessageType.Error, "{{{0}}} Message invalid: ({1}) {2}", args.Link, ((BaseMessage)args.Message).MessageId, buffer.ToSequenceString(string.Empty, string.Empty, " ", ByteExtensions.ToHexString));
            }
        }

        private void OnBufferFlushed(object sender, ReceiveBufferFlushedEventArgs args)
        {
            LogManager.Write(LogMessageType.Warning, "{{{0}}} Buffer flushed due to too many unhandeled bytes{1}Data: {2}", args.Link, Environment.NewLine, args.Data.ToSequenceString("{", "}", " ", ByteExtensions.ToHexString));
        }

        private void OnRemoteEntityRemoved(object sender, RemoteEntityRemovedEventArgs args)
        {
            RemoteEntity entity = args.Entity;
            LogManager.Write(LogMessageType.Trace, "Remote entity removed: {0} FW:{1}", entity, entity.FirmwareVersionString);

            // These unhook the handlers added in OnRemoteEntityFound, so a removed entity no
            // longer calls into the host.
            entity.Connected -= OnRemoteEntityConnected;
            entity.Disconnected -= OnRemoteEntityDisconnected;
        }

        private void OnRemoteEntityFound(object sender, RemoteEntityFoundEventArgs args)
        {
            RemoteEntity entity = args.Entity;
            
            LogManager.Write(LogMessageType.Trace, "Remote entity found: {0} FW:{1}", entity, entity.FirmwareVersionString);

            // When the device's address cannot be reached from the current NIC, a warning names
            // the device by model and serial when the model is known, or by unique id otherwise.
            if (!entity.IsNetworkAddressReachable())
            {
                if (!AudioSystem.ModelManager.TryGetModel(entity.ModelId, out var model))
                    model = null;

                var serialNumber = entity.SerialNumber;

                var deviceInfo = model != null ? $"{model.Name}|{serialNumber}" : entity.UniqueId;

                var msgTitle = String.Format(LocalizationManager.GetResource<String>(TextKeysArmoniaCommon.NetworkAddressNotReachable), deviceInfo);
                // CommunicationId is expected to be "current_possible" with optional ports; with
                // no '_' the possible NIC is the current one.
                var currentNic = entity.CommunicationId.Split('_')[0].Split(':')[0];
                var possibleNic = entity.CommunicationId.Split('_').Last().Split(':')[0];

                var msgContent = String.Format(LocalizationManager.GetResource<String>(TextKeysArmoniaCommon.NetworkAddressDetails),
                                                possibleNic,
                                                currentNic,
                                                deviceInfo);

                IoC.Get<INotificationCenter>().ShowNotification(msgTitle, msgContent, NotificationType.Warnings);
            }

            // Connection handlers are hooked whether or not the address is reachable, so connect
            // and disconnect traces appear for every found entity.
            entity.Connected += OnRemoteEntityConnected;
            entity.Disconnected += OnRemoteEntityDisconnected;
        }

        private void OnRemoteEntityDisconnected(object sender, RemoteEntityDisconnectedEventArgs args)
        {
            var entity = args.Entity;
            LogManager.Write(LogMessageType.Trace, "Remote entity disconnected: {0} FW:{1}", entity, entity.FirmwareVersionString);

        }

        private void OnRemoteEntityConnected(object sender, RemoteEntityConnectedEventArgs args)
        {
            RemoteEntity entity = args.Entity;

            LogManager.Write(LogMessageType.Trace, "Remote entity connected: {0} FW:{1}", entity, entity.FirmwareVersionString);
        }

        public override void OnExit(Int32 exitCode, bool isForceful)
        {
            logExitStep($"Exit: starting (exit code {exitCode}, forceful: {isForceful})");

            logExitStep("Exit: firing the application stopped event");
            // The stop event is raised first, while every service is still running, so its
            // subscribers can still use them.
            FireEvent(true, "{82E4ECDE-DA38-45A9-A7BD-3AB5125A7F3D}");

            logExitStep("Exit: stopping the installed system discovery");
            InstSysDiscoveryManager.Instance.StopDiscovery();

            logExitStep("Exit: shutting the Dante API down");
            DanteApiManager.Instance.AES67FlowAdded -= Instance_AES67FlowAdded;
            DanteApiManager.Instance.Shutdown();

            logExitStep("Exit: signalling the shutdown to the event managers");
            // The two event managers are shut down in separate try blocks, so a failure in one
            // neither skips the other nor stops the exit.
            try
            {
                EventManager.Istance.SignalShutdown();
            }
            catch(Exception e)
            {
                LogManager.Write(LogMessageType.Error, "Event manager Signal Shutdown error {0}", e.ToString());
            }
            try
            {
                EventNotificationManager.Instance.SignalShutdown();
            }
            catch (Exception e)
            {
                LogManager.Write(LogMessageType.Error, "Event notification manager Signal Shutdown error {0}", e.ToString());
            }

            // The audio-system steps run only when the audio system was created. A host that
            // failed before InitializeAudioSystem skips them and goes on to the base exit.
            if (AudioSystem is not null)
            {
                // Known addresses are written back in the same comma-separated form that
                // InitializeAudioSystem parses at the next start, and before Settings.Save so they
                // reach disk.
                Settings.Data.KnownAddresses = AudioSystem.CommunicationManager.KnownAddresses.ToSequenceString(",");

                Settings.Data.IsFirstRun = false;

                logExitStep("Exit: saving the settings");
                try
                {
                    Settings.Save();
                }
                catch(Exception e)
                {
                    LogManager.Write(LogMessageType.Error, "Saving settings error {0}", e.ToString());
                }

                logExitStep("Exit: managing the tracked data");
                try
                {
                    // This runs before communication stops and the audio system is disposed,
                    // because it walks AudioSystem.RemoteEntities and their models.
                    manageTrackedData();
                }
                catch(Exception e)
                {
                    LogManager.Write(LogMessageType.Error, "Managing the tracked data error {0}", e.ToString());
                }

                logExitStep("Exit: serializing the layout");
                try
                {
                    using (var layoutStream = new XmlTextWriter(MainLayoutFilePath, Encoding.UTF8))
                    {
                        LayoutManager.Serialize(layoutStream, "Application", true);
                    }
                }
                catch(Exception e)
                {
                    LogManager.Write(LogMessageType.Error, "Serializing the layout error {0}", e.ToString());
                }

                logExitStep("Exit: stopping the communication");
                // Communication is stopped before the system is disposed, so no message handler
                // runs against disposed entities.
                AudioSystem.CommunicationManager.Stop();

                logExitStep("Exit: disposing the audio system");
                AudioSystem.Dispose();
            }

            logExitStep("Exit: signalling the exit to the host subscribers");
            // The base class's subscribers are notified only after the audio system is gone, and
            // IsRunning turns false after that.
            base.OnExit(exitCode, isForceful);
            IsRunning = false;

            logExitStep("Exit: disposing the data mining manager");
            try
            {
                m_dataMiningManager.Dispose();
            }
            catch(Exception e)
            {
                LogManager.Write(LogMessageType.Error, "Disposing the data mining manager error {0}", e.ToString());
            }

            logExitStep("Exit: teardown completed");
            // Any exit code other than success ends here, so no auto-update, temp cleanup or
            // helper process is started after a failed run.
            if (exitCode != (int)ApplicationExitCodes.Success)
                return;

            IAutoUpdater autoUpdater = IoC.Get<IAutoUpdater>();
            // Temp cleanup is skipped when an auto-update starts, leaving the temporary folder in
            // place while the update runs.
            if (autoUpdater.CanStartAutoUpdate())
            {
                logExitStep("Exit: starting the auto update");
                autoUpdater.StartAutoUpdate();
            }
            else
            {
                logExitStep("Exit: cleaning the temporary folder up");
                TempManager.DeInit();
            }

            logExitStep("Exit: starting ArmoniaKiller");
            string killerExeName = OperatingSystem.IsWindows() ? "ArmoniaKiller.exe" : "ArmoniaKiller";
            String killerFilePath = Path.Combine(Info.BasePath, killerExeName);
            if (File.Exists(killerFilePath))
            {
                try
                {
                    // The helper receives the current process name and id as its two arguments.
                    // Any failure to launch it is logged and flushed without being rethrown.
                    Process.Start(killerFilePath, $"{Process.GetCurrentProcess().ProcessName} {Process.GetCurrentProcess().Id}");
                }
                catch (Exception)
                {
                    LogManager.Write(LogMessageType.Error, "Error during run {0}", killerFilePath);
                    LogManager.WriterManager.Flush();
                }
            }
            else
            {
                LogManager.Write(LogMessageType.Debug, "'{0}' doesn't exists in path", killerFilePath);
                LogManager.WriterManager.Flush();
            }
        }

        protected override string GetExitCodeDescription(Int32 exitCode)
        {
            return ((ApplicationExitCodes)exitCode).GetDescription();
        }

        private static void logExitStep(string message)
        {
            try
            {
                LogManager.Write(LogMessageType.Debug, message);
                // Each step is flushed at once, so the log shows the last step reached even if the
                // process dies during shutdown.
                LogManager.WriterManager.Flush();
            }
            // Logging is best-effort here; never let it crash the shutdown.
            catch { }
        }

        private void manageTrackedData()
        {
            //manage general info
            if (m_TrackedInfos != null && IsDataMinerEnabled)
            {
                var currentCulture = IoC.Get<ICultureHost>().Culture;
                if (currentCulture != null)
                    m_TrackedInfos.UILanguage = currentCulture.Name;

                //manage remote entities
                try
                {
                    // The entity list is copied before it is walked. Any exception while reading
                    // entities ends the whole entity section silently, and the plugin and AES67
                    // sections still run.
                    foreach (var entity in AudioSystem.RemoteEntities.ToList())
                    {
                        var sWVersion = entity.FirmwareVersion.ToString();
                        var sUnique = entity.UniqueId;
                        
                        String modelId;
                        String modelName;
                        String originalModelId;
                        String baseModelId;
                        String baseModelName;
                        
                        var model = entity.Model;
                        
                        // An entity with no model is recorded as "IDK" / "Unknown Model", and the
                        // same values stand in for the original and base model fields.
                        if (model is null)
                        {
                            modelId = "IDK";
                            modelName = "Unknown Model";
                            originalModelId = modelId;
                            baseModelId = modelId;
                            baseModelName = modelName;
                        }
                        else
                        {
                            modelName = model.Name;
                            modelId = model.UniqueId;
                            IEntityModel baseModel;
                            // The base model is looked up among regular models first and then
                            // among custom model bases. When both lookups fail, or the model has
                            // no base id, the model itself is reported as its own base.
                            if (model is IProvideBaseModelId baseModelIdProvider 
                                && (AudioSystem.ModelManager.TryGetModel(baseModelIdProvider.BaseModelId, out baseModel) || AudioSystem.ModelManager.TryGetCustomModelBase(baseModelIdProvider.BaseModelId, ref baseModel)))
                            {
                                baseModelId = baseModel.UniqueId;
                                baseModelName = baseModel.Name;
                            }
                            else
                            {
                                baseModelId = modelId;
                                baseModelName = modelName;
                            }

                            originalModelId = model is IProvideOriginalModelId originalModel ? originalModel.OriginalModelId : modelId;
                        }


                        // Entities that supply no tracked data are recorded with an empty
                        // dictionary instead of null.
                        Dictionary<string, string> rEntityData = (entity.Entity is IProvideTrackedData entityData) ? entityData.GetTrackedData() : new Dictionary<string, string>();

                        m_TrackedInfos.AddRemoteEntityData(new RemoteEntityData(sUnique, modelId, modelName, sWVersion, originalModelId, baseModelId, baseModelName, rEntityData));

                    }
                } 
                catch
                {
                    //do nothing
                }

                //manage plugins
                foreach (var plugin in PluginManager.ActivePlugins.Where(x => x is IProvideTrackedData).ToList())
                {
                    m_TrackedInfos.AddPluginData(new PluginData(plugin.Token.Guid.ToString(), plugin.Token.Name, ((IProvideTrackedData)plugin).GetTrackedData()));
                }

                lock (m_discoveredAesFlows)
                {
                    var maxFlowNameLength = 0;
                    var totalFlowNameLength = 0;
                    var flowsNameOver31 = 0;
                    foreach (var aesFlow in m_discoveredAesFlows.Values)
                    {
                        // Lengths are counted in UTF-8 bytes, not characters, so a name with
                        // accented letters counts more than its visible length and sets
                        // any-non-ascii to true.
                        var flowNameBytes = Encoding.UTF8.GetBytes(aesFlow.Name);
                        var flowNameLength = flowNameBytes.Length;
                        if (flowNameLength > maxFlowNameLength)
                            maxFlowNameLength = flowNameLength;
                        totalFlowNameLength += flowNameLength;
                        if (flowNameLength > 31)
                            flowsNameOver31++;
                        // The flow name is recorded only as its MD5 hash, next to its rate,
                        // channel count, encoding and byte length.
                        m_TrackedInfos.AddGenericComposedData("aes67-source", new Dictionary<string, string>
                        {
                            ["id"] = MD5.HashData(flowNameBytes).ToHexString(),
                            ["any-non-ascii"] = flowNameBytes.Any(x => x > 127).ToString(),
                            ["sample-rate"] = aesFlow.SampleRate.ToString(),
                            ["channels-count"] = aesFlow.Channels.ToString(),
                            ["encoding"] = aesFlow.Encoding.ToString(),
                            ["name-length"] = flowNameLength.ToString()
                        });
                    }

                    m_TrackedInfos.AddGenericClientData("aes67-max-length", maxFlowNameLength.ToString());
                    // For example, flows named with 7 and 40 bytes give a max of 40, an average of
                    // "23.5", a count of 2 and 1 flow over 31 bytes. The average is formatted with
                    // at most one decimal using the invariant culture.
                    m_TrackedInfos.AddGenericClientData("aes67-avg-length", ((double)totalFlowNameLength / m_discoveredAesFlows.Count).ToString("0.#", CultureInfo.InvariantCulture));
                    m_TrackedInfos.AddGenericClientData("aes67-sources-count", m_discoveredAesFlows.Count.ToString());
                    m_TrackedInfos.AddGenericClientData("aes67-sources-over31", flowsNameOver31.ToString());
                }
            }
        }

        private readonly BindableCollection<ICustomCurve> m_selectedCustomCurves;
        private readonly BindableCollection<ICustomCurve> m_customCurves;
        private ICustomCurve m_selectedCustomCurve;
        private string m_lastSelectedEqId;
        private string m_eqInteractionDisabledReason;

        /// <summary>
        /// A read-only view over m_selectedCustomCurves, created once in the constructor. Changes
        /// to the backing list show through it.
        /// </summary>
        public IReadOnlyObservableList<ICustomCurve> SelectedCustomCurves { get; }

        public ICustomCurve SelectedCustomCurve
        {
            get => m_selectedCustomCurve;
            private set
            {
                // Compared by reference, so assigning a different but equal curve still raises
                // PropertyChanged.
                if (ReferenceEquals(m_selectedCustomCurve, value))
                {
                    return;
                }

                m_selectedCustomCurve = value;
                OnPropertyChanged(nameof(SelectedCustomCurve));
            }
        }

        public IReadOnlyObservableList<ICustomCurve> CustomCurves { get; }

        /// <summary>
        /// The dictionary itself is created in the constructor. This host only exposes it and reads
        /// or writes no entries.
        /// </summary>
        public ThreadSafeObservableDictionary<string, IBaseCurve> LastEqCurves { get; private set; }

        public string LastSelectedEqId
        {
            get => m_lastSelectedEqId;
            set
            {
                if (value == m_lastSelectedEqId) return;
                m_lastSelectedEqId = value;
                OnPropertyChanged(nameof(LastSelectedEqId));
            }
        }

        public bool IsEqInteractionEnabled
        {
            get => m_isEqInteractionEnabled;
            set
            {
                if (value == m_isEqInteractionEnabled)
                    return;
                m_isEqInteractionEnabled = value;
                OnPropertyChanged(nameof(IsEqInteractionEnabled));
            }
        }

        public string EqInteractionDisabledReason
        {
            get => m_eqInteractionDisabledReason;
            set
            {
                if (value == m_eqInteractionDisabledReason) return;
                m_eqInteractionDisabledReason = value;
                OnPropertyChanged(nameof(EqInteractionDisabledReason));
            }
        }

        public void AddCustomCurve(ICustomCurve curve)
        {
            // The lock only serializes callers of this class. The collection itself does not check
            // for duplicates, so the same curve can be added twice.
            lock (m_customCurves)
                m_customCurves.Add(curve);
        }

        public void RemoveCustomCurve(ICustomCurve curve)
        {
            // The curve is removed from the curve cache and disposed before it leaves the list, so
            // listeners of the collection already see a disposed curve.
            CurvesCacheManger.Istance.Remove(curve);
            curve.Dispose();

            lock (m_customCurves)
            {
                m_customCurves.Remove(curve);
            }
        }

        public void RemoveCustomCurve(IEnumerable<ICustomCurve> curves)
        {
            // Holds the list lock across the whole batch. C# locks can be taken again by the same
            // thread, so the nested lock in the single-curve overload does not block.
            lock (m_customCurves)
            {
                foreach (var curve in curves)
                {
                    RemoveCustomCurve(curve);
                }
            }
        }

        public void SelectCustomCurve(ICustomCurve curve)
        {
            SelectCustomCurveRange(new[] { curve });
        }

        public void SelectCustomCurveRange(IEnumerable<ICustomCurve> curves)
        {
            lock (m_selectedCustomCurves)
            {
                foreach (var curve in curves)
                    m_selectedCustomCurves.Add(curve);

                SelectedCustomCurve = m_selectedCustomCurves.FirstOrDefault();
            }
        }

        public void DeselectCustomCurve(ICustomCurve curve)
        {
            DeselectCustomCurveRange(new[] { curve });
        }

        public void DeselectCustomCurveRange(IEnumerable<ICustomCurve> curves)
        {
            lock (m_selectedCustomCurves)
            {
                foreach (var curve in curves)
                    m_selectedCustomCurves.Remove(curve);
                // After removal the first remaining curve becomes current, or null if none remain.
                // For example, deselecting A from [A, B] makes B current.
                SelectedCustomCurve = m_selectedCustomCurves.FirstOrDefault();
            }
        }

        public void DeselectAllCustomCurves()
        {
            lock (m_selectedCustomCurves)
            {
                m_selectedCustomCurves.Clear();
                // The current curve is cleared inside the same lock as the list, so no reader sees
                // a cleared list with a stale current curve.
                SelectedCustomCurve = null;
            }
        }

        public bool IsDataMinerEnabled
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(System.String propertyName)
        {
            // The handler is copied to a local so a subscriber removed on another thread between
            // the check and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler tmp = PropertyChanged;
            if (tmp != null)
                tmp(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public void SignalHandledException(Exception exception)
        {
            if (IsDataMinerEnabled)
            {
                // The exception is forwarded to the tracked data, which exists from construction
                // on.
                m_TrackedInfos.AddException(exception);
            }
        }

        public void SignalTrackedEvent(EventData eventData)
        {
            if (IsDataMinerEnabled)
            {
                m_TrackedInfos.AddEventData(eventData);
            }
        }

        public void FireAggregatedDesynchs()
        {
            // The write lock is held only while each dialog is queued, because showDesynch starts
            // a task per entity. Dialogs therefore appear after the queue has been cleared and
            // unlocked.
            using (var locker = m_aggregatedDesynchs.Lock.CreateWriteToken())
            {
                locker.Acquire();

                foreach (var desynchEntityWrapper in m_aggregatedDesynchs)
                {
                    showDesynch(desynchEntityWrapper);
                }

                m_aggregatedDesynchs.Clear();
            }
        }

        private void showDesynch(DesynchEntityWrapper wrapper)
        {
            // The dialog is opened on a background task, so callers that hold the desync lock or
            // run on thread-pool threads never wait for user input.
            Task.Factory.StartNew(() =>
            {
                var showDesynchWindow = IoC.Get<ShowDesynchWindow>();
                var question = LocalizationManager.GetResource<String>(TextKeysArmoniaCommon.RealignCurrentStateUsingExpectedQuestion);
                showDesynchWindow(wrapper, question);
            });
        }

        public IEnumerable<EventDefinition> GetEventDefinitions()
        {
            // The six definitions are produced lazily, one each time the caller's enumeration asks
            // for the next.
            yield return ApplicationRunningDefinition.Default;
            yield return ApplicationStoppedDefinition.Default;
            yield return UserLoginDefinition.Default;
            yield return DeviceResetDefinition.Default;
            yield return ProjectLoadedDefinition.Default;
            yield return LocalUserLoginDefinition.Default;
        }

        public Guid SessionId
        {
            // The value comes from the tracked information created during construction, so it
            // stays the same for the whole process.
            get { return TrackedInfos.SessionGuid; }
        }
        private bool m_isRunning;

        #region IProvideCurvesAnalyzersManager Members

        public IAnalyzersManager CurvesAnalyzersManager { get; private set; }

        #endregion

        #region IEntitySystemProvider Members

        /// <summary>
        /// Both explicit members read AudioSystem at call time, so they return null until
        /// InitializeAudioSystem has run.
        /// </summary>
        BaseEntitySystem IEntitySystemProvider.EntitySystem { get { return AudioSystem; } }
        AudioSystem IEntitySystemProvider<AudioSystem>.EntitySystem { get { return AudioSystem; } }

        #endregion

        #region IEventDefinitionProvider Members

        public event GarsalinEventHandler RaiseEvent;

        public void FireEvent(bool active, String eventIdentifier, params Object[] values)
        {
            // With no subscribers nothing is built. Otherwise the values are passed through
            // unchanged in a new GarsalinEvent.
            RaiseEvent?.Invoke(this, new GarsalinEvent(active, eventIdentifier, values));
        }

        #endregion
    }
}
