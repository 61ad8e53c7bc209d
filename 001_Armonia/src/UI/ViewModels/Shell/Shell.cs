namespace Armonia.UI.ViewModels.Shell
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using Armonia.UI.Menu;
    using Armonia.UI.Shell;
    using Armonia.UI.StatusBar;
    using Armonia.UI.ViewModels.Options;
    using Armonia.UI.Workspace;
    using Caliburn.Micro;
    using GarsalinSDK.Audio.Entities;
    using GarsalinSDK.Audio.Entities.Status;
    using GarsalinSDK.Audio.Projects.Interfaces;
    using GarsalinSDK.Diagnostics.Logging;
    using GarsalinSDK.Entities;
    using GarsalinSDK.Extensions;
    using GarsalinSDK.Globalization.Interfaces;
    using GarsalinSDK.IO;
    using GarsalinSDK.MVVM.Windows;
    using GarsalinSDK.MVVM.Windows.Interfaces;
    using GarsalinSDK.MVVM.Windows.MessageBoxes;

    #endregion Using Directives

    /// <summary>
    /// Base of the shell: conducts the panes (workspace and entity details), owns the menu,
    /// status bar, options and notifications, and runs the busy operations of the application.
    /// </summary>
    public class Shell : ArmoniaConductor<IShellPane>, IShell, IApplicationBusyManager
    {
        #region Fields

        private readonly IAudioPluginHost m_audioHost;
        private readonly IWindowManagerEx m_windowManager;
        private readonly ShowMessageBox m_showMessageBox;
        /// <summary>Guards <see cref="m_busyOperations"/>, the count of busy operations running.</summary>
        private readonly object m_busyLock = new object();
        private int m_busyOperations;
        private bool m_isBusy;
        private bool m_lockUserInteraction;
        private bool m_showBlur;
        private IShellPane m_mainSystemPane;

        #endregion

        #region Constructors

        public Shell(IAudioPluginHost host,
            IWindowManagerEx windowManager,
            IFileTypeManager fileTypeManager,
            IAudioSystemManagementService managementService,
            ShowMessageBox showMessageBoxCallback,
            IStatusBar statusBar,
            IOptionsPane optionsPane,
            IMenu menu,
            INotificationCenter notificationCenter)
        {
            m_audioHost = host;
            m_windowManager = windowManager;
            m_showMessageBox = showMessageBoxCallback;
            ManagementService = managementService;
            StatusBar = statusBar;
            OptionsPane = optionsPane;
            Menu = menu;
            NotificationCenter = notificationCenter;

            IoC.Get<ICultureHost>().CultureChanged += (s, e) => OnCultureChanged(e.OldValue, e.NewValue);
        }

        #endregion

        #region Properties

        public IAudioPluginHost AudioHost => m_audioHost;

        public IAudioSystemManagementService ManagementService { get; }

        public IStatusBar StatusBar { get; }

        public IOptionsPane OptionsPane { get; }

        public IMenu Menu { get; }

        public INotificationCenter NotificationCenter { get; }

        /// <summary>Icon of the main window.</summary>
        public Uri ImageUri { get; set; }

        /// <summary>True while the application is busy; the view shows a wait indicator.</summary>
        public bool IsBusy
        {
            get => m_isBusy;
            set { m_isBusy = value; NotifyOfPropertyChange(() => IsBusy); }
        }

        /// <summary>True while the application is locked; editing commands are then disabled.</summary>
        public bool LockUserInteraction
        {
            get => m_lockUserInteraction;
            set { m_lockUserInteraction = value; NotifyOfPropertyChange(() => LockUserInteraction); }
        }

        public bool ShowBlur
        {
            get => m_showBlur;
            set { m_showBlur = value; NotifyOfPropertyChange(() => ShowBlur); }
        }

        public bool IsAutoTestRunning { get; set; }

        public string LastPreviewPath { get; protected set; }

        /// <summary>The main pane: the workspace, created on first use.</summary>
        public IShellPane MainSystemPane => m_mainSystemPane ??= IoC.Get<IWorkspace>();

        /// <summary>Every open pane.</summary>
        public IEnumerable<IShellPane> Panes => Items;

        public IShellPane SelectedPane => ActiveItem;

        #endregion

        #region Busy operations

        /// <summary>Runs <paramref name="operation"/> on a worker task; the shell is busy until every such operation ends.</summary>
        public void DoAsyncBusyOperation(Action operation)
        {
            lock (m_busyLock)
            {
                m_busyOperations++;
            }
            IsBusy = true;

            Task.Factory.StartNew(() =>
            {
                try
                {
                    operation();
                }
                catch (Exception ex)
                {
                    ex.LogAsError("Busy operation failed");
                }
                finally
                {
                    lock (m_busyLock)
                    {
                        m_busyOperations--;
                        Monitor.PulseAll(m_busyLock);
                    }
                    IsBusy = m_busyOperations > 0;
                }
            });
        }

        /// <summary>Waits on a worker task until no busy operation runs, then runs <paramref name="action"/> on the UI thread.</summary>
        public void WaitBusyLockAsync(Action action)
        {
            Task.Factory.StartNew(() =>
            {
                lock (m_busyLock)
                {
                    while (m_busyOperations > 0)
                        Monitor.Wait(m_busyLock);
                }
                Execute.OnUIThread(action);
            });
        }

        #endregion

        #region Panes and details

        public virtual bool CanShowDetails(IEntity entity)
        {
            return entity != null;
        }

        public virtual bool CanShowDetailsFromWidget(IEntity entity)
        {
            return entity != null && !LockUserInteraction;
        }

        /// <summary>Shows the details of an entity in its own pane, reusing the pane already open for it.</summary>
        public virtual IShellPane ShowDetails(IEntity entity)
        {
            var pane = Panes.FirstOrDefault(x => x.Guid == entity.Id) ?? new EntityDetailsWrapperShellPane(entity);
            ActivateItem(pane);
            return pane;
        }

        public virtual void HideDetails(IEntity entity)
        {
            var pane = Panes.FirstOrDefault(x => x.Guid == entity.Id);
            if (pane != null)
                DeactivateItem(pane, true);
        }

        /// <summary>Called when another pane becomes the selected one.</summary>
        protected virtual void OnSelectedPaneChanged(IShellPane oldValue, IShellPane newValue)
        {
        }

        protected override async Task ChangeActiveItemAsync(IShellPane newItem, bool closePrevious, CancellationToken cancellationToken)
        {
            var oldItem = ActiveItem;
            await base.ChangeActiveItemAsync(newItem, closePrevious, cancellationToken);
            if (!ReferenceEquals(oldItem, ActiveItem))
            {
                OnSelectedPaneChanged(oldItem, ActiveItem);
                NotifyOfPropertyChange(() => SelectedPane);
            }
        }

        /// <summary>Called after the culture of the application changed.</summary>
        protected virtual void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture)
        {
        }

        #endregion

        #region Options and boxes

        /// <summary>Opens the options.</summary>
        public void ShowOptions()
        {
            m_windowManager.ShowDialog(OptionsPane);
        }

        public void ShowOptionsItemGroup(Guid groupId)
        {
            OptionsPane.ActivateGroup(groupId);
            ShowOptions();
        }

        /// <summary>Saves the project through the saving box; <paramref name="toCloud"/> moves it to the cloud.</summary>
        public void ShowSavingProjectWindow(bool toCloud = false)
        {
            IoC.Get<IArmoniaWindowManager>().ShowSavingProjectBox(toCloud);
        }

        /// <summary>Shows the versions of the project; <paramref name="browse"/> opens them for browsing.</summary>
        public void ShowProjectVersionsWindow(bool browse = false)
        {
            IoC.Get<IArmoniaWindowManager>().ShowProjectVersionsBox(browse);
        }

        public MessageBoxResult ShowMessageBox(string message, string title = null, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Asterisk, MessageBoxResult defaultResult = MessageBoxResult.OK)
        {
            return m_showMessageBox(message, title, buttons, image, defaultResult);
        }

        public AdvancedMessageBoxResult ShowAdvancedMessageBox(string message, string title = null, AdvancedMessageBoxButton buttons = AdvancedMessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Asterisk, AdvancedMessageBoxResult defaultResult = AdvancedMessageBoxResult.OK)
        {
            return m_windowManager.ShowAdvancedMessageBox(this, message, title, buttons, image, defaultResult);
        }

        #endregion

        #region Closing

        /// <summary>Asks whether to save the project before the application closes.</summary>
        public virtual MessageBoxResult AskForSaveBeforeClose()
        {
            return MessageBoxResult.No;
        }

        public override void CanClose(Action<bool> callback)
        {
            callback(AskForSaveBeforeClose() != MessageBoxResult.Cancel);
        }

        #endregion

        #region Entities

        /// <summary>Checks whether a status can be pasted on <paramref name="target"/>; Yes pastes it.</summary>
        protected virtual AdvancedMessageBoxResult CheckEntityStatusCompatibility(AudioSystemStatusEntity statusTree, IEntity target, bool silent = false, bool multiSelection = false)
        {
            return statusTree != null && target != null ? AdvancedMessageBoxResult.Yes : AdvancedMessageBoxResult.No;
        }

        /// <summary>Name of a copy of the entity called <paramref name="name"/>.</summary>
        protected virtual string CreateEntityCopyName(string name, bool beforeAdd = false, bool startFromOne = false)
        {
            return name;
        }

        /// <summary>Pastes on <paramref name="target"/> a status of the file type <paramref name="tag"/>.</summary>
        public virtual void PasteStatus(string tag, IComponentContainer target)
        {
            ManagementService.ImportStatusTree(tag, target);
        }

        /// <summary>Removes the entities from the audio system, closing their details.</summary>
        public virtual void RemoveEntities(IEnumerable<IEntity> entities)
        {
            foreach (var entity in entities.ToList())
            {
                HideDetails(entity);
                AudioHost.AudioSystem.RemoveEntity(entity);
            }
        }

        public void AddAndLink(RemoteEntityWrapper wrapper)
        {
            AddAndLink(new[] { wrapper });
        }

        /// <summary>
        /// Adds to the audio system the entities of the remote devices that are not in it yet;
        /// the device subsystem links them when the devices answer.
        /// </summary>
        public void AddAndLink(IEnumerable<RemoteEntityWrapper> wrappers)
        {
            var audioSystem = AudioHost.AudioSystem;
            foreach (var wrapper in wrappers.Where(x => x.Entity != null && !audioSystem.Entities.Contains(x.Entity)).ToList())
                audioSystem.AddEntity(AudioSystem.GetEntityRepresentation(wrapper.Entity, StatusOperation.Add), StatusOperation.Add);
        }

        /// <summary>Adds and links every discovered device; sorted by type, the devices of one model come together.</summary>
        public void AddAndLinkAll(RemoteEntitySortBy sortBy)
        {
            var wrappers = AudioHost.AudioSystem.RemoteEntities.ToList();
            AddAndLink(sortBy == RemoteEntitySortBy.Type ? wrappers.OrderBy(x => x.Model?.Name).ToList() : wrappers);
        }

        public void DiscoveryRemoteEntities()
        {
            AudioHost.AudioSystem.CommunicationManager.Discovery();
        }

        public void RemoveAndUnlinkAll()
        {
            RemoveEntities(AudioHost.AudioSystem.Entities.ToList());
        }

        #endregion
    }
}
