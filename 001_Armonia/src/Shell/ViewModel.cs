/*
 * Main-window shell view model, exported both as the shell and as the busy manager. It keeps the
 * displayed project name, path and cloud flag in step with the project info provider and the
 * management service. It lays out the project menu for cloud, local or unsaved projects and for
 * the project mode. On the first view load it runs the startup gates: license acceptance, beta
 * authorization and access-manager login. It also drives the auto-update check, download and
 * prompts, and guards closing with save prompts. onLoginSucceeded sets m_softwareStarted and
 * m_invalidAccessManagerLogin, and AskForSaveBeforeClose and CanClose read them to decide how
 * closing proceeds.
 */
using Armonia.Common.Localization;
using Armonia.Model;
using Armonia.UI;
using Armonia.UI.About;
using Armonia.UI.Menu;
using Armonia.UI.ProjectSaveAs;
using Armonia.UI.Shell;
using Armonia.UI.ShortcutsMap;
using Armonia.UI.StatusBar;
using Armonia.UI.ViewModels.About;
using Armonia.UI.ViewModels.ExportPreset;
using Armonia.UI.ViewModels.Menu;
using Armonia.UI.ViewModels.Options;
using Armonia.UI.ViewModels.Shell;
using Armonia.UI.Views.Localization;
using Armonia.UI.Views.Options;
using Armonia.UI.Workspace;
using Avalonia;
using Avalonia.Controls;
using GarsalinSDK;
using GarsalinSDK.AutoUpdate.Delegates;
using GarsalinSDK.AutoUpdate.Enums;
using GarsalinSDK.AutoUpdate.Interfaces;
using GarsalinSDK.Audio.Common.Interfaces;
using GarsalinSDK.Audio.Common.Localization;
using GarsalinSDK.Audio.Common.Windows;
using GarsalinSDK.Audio.Entities;
using GarsalinSDK.Audio.Entities.Enums;
using GarsalinSDK.Audio.Entities.Features;
using GarsalinSDK.Audio.Entities.InstallSys;
using GarsalinSDK.Audio.Entities.PhysicalEntities;
using GarsalinSDK.Audio.Entities.Status;
using GarsalinSDK.Audio.Projects.Enums;
using GarsalinSDK.Audio.Projects.Entities;
using GarsalinSDK.Audio.Projects.Extensions;
using GarsalinSDK.Audio.Projects.Interfaces;
using GarsalinSDK.Audio.Windows;
using GarsalinSDK.Audio.Windows.Interfaces;
using GarsalinSDK.Audio.Entities.Interfaces;
using GarsalinSDK.Audio.Entities.Wrappers.Interfaces;
using GarsalinSDK.BaseImplementations;
using GarsalinSDK.ComponentModel;
using GarsalinSDK.Diagnostics;
using GarsalinSDK.Diagnostics.Logging;
using LogManager = GarsalinSDK.Diagnostics.Logging.LogManager;
using GarsalinSDK.Entities;
using GarsalinSDK.Entities.Components.Base;
using GarsalinSDK.Entities.Enums;
using GarsalinSDK.Events;
using GarsalinSDK.Events.Interfaces;
using GarsalinSDK.Exceptions;
using GarsalinSDK.Extensions;
using GarsalinSDK.Globalization;
using GarsalinSDK.Globalization.Extensions;
using GarsalinSDK.Interfaces;
using GarsalinSDK.IO;
using GarsalinSDK.Logging;
using GarsalinSDK.MVVM;
using GarsalinSDK.MVVM.Enums;
using GarsalinSDK.MVVM.Windows;
using GarsalinSDK.MVVM.Windows.Extensions;
using GarsalinSDK.MVVM.Windows.Interfaces;
using GarsalinSDK.MVVM.Windows.MessageBoxes;
using GarsalinSDK.Plugins;
using GarsalinSDK.Security;
using GarsalinSDK.Versioning;
using GarsalinSDK.WebSDK.OAuth.Extensions;
using GarsalinSDK.WebSDK.OAuth.Interfaces;
using GarsalinSDK.WebSDK.OAuth.Responses;
using GarsalinSDK.Windows.Input;
using GarsalinSDK.Windows.Threading;
using Caliburn.Micro;
using GarsalinSDK.Graphics.Core.Screen;
using GarsalinSDK.Graphics.Core.Layout;
using GarsalinSDK.Images;
using GarsalinSDK.Audio.Projects.Enums;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using File = System.IO.File;
using Path = System.IO.Path;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Armonia.Shell.StatusBar.DownloadStatus;
using GarsalinSDK.WebSDK.OAuth.Enums;

namespace Armonia.Shell
{
	[Export(typeof(IShell)), Export(typeof(IApplicationBusyManager))]
	public partial class ViewModel : Armonia.UI.ViewModels.Shell.Shell, ILoginNotifier, ISupportEventDrivenCondition
	{
		#region Fields

		/// <summary>
		/// File in the application data directory that holds the last license version the user
		/// accepted. checkAcceptedLicense compares it with the version bundled in
		/// LAST_LICENSE_CHANGE_FILE.
		/// </summary>
		private const string LAST_LICENSE_ACCEPTED_FILE_NAME = "license_last_accepted.txt";
		/// <summary>
		/// Resource file whose text is parsed as the version of the latest license change. When the
		/// file is missing or its text does not parse, the host version is compared instead.
		/// </summary>
		private const string LAST_LICENSE_CHANGE_FILE = "license_last_change.txt";
		/// <summary>
		/// Limit on the detail panes tracked in m_activatedEntityPanes. When ShowDetails pushes the
		/// count to nine, the least recently selected pane is closed.
		/// </summary>
		private const int MAX_OPEN_DETAILS = 8;
		/// <summary>
		/// Bound on the entity names listed in the multi-entity removal prompt in RemoveEntities.
		/// </summary>
		private const int MAX_REMOVE_ENTRIES = 5;
		/// <summary>
		/// Detail panes opened by ShowDetails, from least to most recently selected. ShowDetails,
		/// OnSelectedPaneChanged and DeactivateItem all lock this list itself before touching it.
		/// </summary>
		private readonly List<IShellPane> m_activatedEntityPanes;
		private readonly IAutoUpdater m_autoUpdater;
		private readonly Host m_host;
		private AboutBox m_aboutBox;
		private ActionMenuItem m_browseAutosavesActionMenuItem;
		private ActionMenuItem m_convertToInstallSystemActionMenuItem;
		private string m_currentProjectName;
		private string m_currentProjectPath;
		/// <summary>
		/// Set by onLoginSucceeded when there is no access manager or no valid login. It makes
		/// doStartupCheck fail and lets CanClose close without prompting.
		/// </summary>
		private bool m_invalidAccessManagerLogin;
		private bool m_isCurrentProjectACloudProject;
		private ActionMenuItem m_moveToCloudActionMenuItem;
		private ActionMenuItem m_newProjectActionMenuItem;
		/// <summary>
		/// Localized placeholder read once in the constructor. It is shown whenever the project
		/// name is null or empty.
		/// </summary>
		private readonly string m_noTitle;
		private ActionMenuItem m_projectPropertiesActionMenuItem;
		private ActionMenuItem m_saveActionMenuItem;
		private ActionMenuItem m_saveAsActionMenuItem;
		private ActionMenuItem m_shareProjectActionMenuItem;
		/// <summary>
		/// Becomes true only when onLoginSucceeded accepts a login. Until then
		/// AskForSaveBeforeClose answers No, and CanClose neither refuses on Cancel nor saves on
		/// Yes.
		/// </summary>
		private bool m_softwareStarted;
		private ActionMenuItem m_templateActionMenuItem;
		private ActionMenuItem m_versionsActionMenuItem;
		private ActionMenuItem m_viewsHostsActionMenuItem;
		private ActionMenuItem m_bulkEditImport;
		/// <summary>
		/// Makes the startup sequence in OnViewLoaded run only on the first load of the view.
		/// </summary>
		private bool m_isFirstLoad = true;
		#endregion

		#region Events

		/// <summary>
		/// Raised by onLoginSucceeded once a login is accepted; LogoutSucceded below is raised by
		/// onLogoutSucceeded.
		/// </summary>
		public event EventHandler LoginSucceded;
		public event EventHandler LogoutSucceded;

		/// <summary>
		/// Raised by FireEvent with a GarsalinEvent carrying an active flag, an identifier and
		/// values.
		/// </summary>
		public event GarsalinEventHandler RaiseEvent;

		#endregion

		#region Constructors

		/// <summary>
		/// MEF builds the shell through this constructor. It stores the host and the updater, seeds
		/// the name, path and cloud state, builds the menu and subscribes to project, path, update,
		/// login, access, deploy and audio-reset events.
		/// </summary>
		[ImportingConstructor]
		public ViewModel(Host host,
			IWindowManagerEx manager,
			IFileTypeManager fileTypeManager,
			IAudioSystemManagementService managementService,
			ShowMessageBox showMessageBoxCallback,
			IStatusBar statusBar,
			IOptionsPane optionsPane,
			IMenu menu,
			INotificationCenter notificationCenter,
			IAutoUpdater autoUpdater):
			base(host, manager, fileTypeManager, managementService, showMessageBoxCallback, statusBar, optionsPane, menu, notificationCenter)
		{
			Argument.NotNull(host, "host");

			m_host = host;
			m_autoUpdater = autoUpdater;

			if (m_host != null)
			{
				m_host.DesynchActionChanged += Host_DesynchActionChanged;
				// The desync status starts with the ask-user text. Later host changes refresh it
				// through updateDisplayedDesyncBehaviour.
				IoC.Get<ShowDesyncBehavior>().Invoke(false, TextKeysArmoniaCommon.DesynchActionAskUser.LocalizationSource, TextKeysArmoniaCommon.DesynchActionAskUser.Key);
			}

			CloseStrategy = new ApplicationCloseStrategy<IShellPane>();

			m_noTitle = LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.NoTitle);
			// The project name shows the placeholder until ProjectNameChanged reports a real name.
			CurrentProjectName = m_noTitle;

			var projectInfoProvider = IoC.Get<IProvideProjectInfos>();

			// Path and cloud flag are read now, because the change handlers subscribed below only
			// report later changes.
			CurrentProjectPath = ManagementService.CurrentPath;
			IsCurrentProjectACloudProject = projectInfoProvider.IsCloudProject;

			projectInfoProvider.ProjectNameChanged += projectInfoProvider_ProjectNameChanged;
			ManagementService.CurrentPathChanged += ManagementService_CurrentPathChanged;

			ImageUri = new Uri("pack://application:,,,/Resources/Images/Armonia.ico");

			// A completed check can start a download; progress and completion then feed the
			// status-bar download view model.
			m_autoUpdater.FeedManager.CheckCompleted += m_autoUpdater_CheckCompleted;
			m_autoUpdater.DownloadManager.DownloadProgress += m_autoUpdater_DownloadProgress;
			m_autoUpdater.DownloadManager.DownloadCompleted += m_autoUpdater_DownloadCompleted;

			m_activatedEntityPanes = new List<IShellPane>();

			// Creates the menu item fields that evaluateMenuForSavingType, onProjectModeChanged
			// and onPropertyChanged later change.
			initializeMenu();

			var loginManager = IoC.Get<ILoginManager>();
			// These handlers copy the login result into the host user email and the tracked infos.
			loginManager.LogoutSucceeded += loginManager_LogoutSucceeded;
			loginManager.LoginSucceeded += loginManager_LoginSucceeded;

			// User login and logout in the access manager are forwarded as active and inactive
			// events through FireEvent.
			AccessManager.Instance.OnUserLoggedIn += onUserLoggedIn;
			AccessManager.Instance.OnUserLoggedOut += onUserLoggedOut;

			IEventManager eventManager = IoC.Get<IEventManager>();
			// Hands this shell to the event manager, which matches its role as an
			// ISupportEventDrivenCondition.
			eventManager.StartMonitoring(this);

			DisplayName = "ArmoniaPlus " + VersionHandler.GetDetailedVersionString();


			// Only on macOS are About and Options added to the application's native menu.
			if (OperatingSystem.IsMacOS())
			{
				setupMacOSNativeMenu();
			}
			// Deploy-state and LockUserInteraction changes both re-query the CanExecute of the
			// menu items that depend on them.
			InstallationSystemManager.Instance.PropertyChanged += installationSystemManagerOnPropertyChanged;
			PropertyChanged += onPropertyChanged;

			IoC.Get<IProvideProjectMode>().ProjectModeChanged += onProjectModeChanged;
			projectInfoProvider.IsCloudProjectChanged += onIsCloudProjectChanged;
			IoC.Get<IAudioPluginHost>().AudioSystem.Resetted += audioSystemOnReset;
		}

		/// <summary>
		/// After the audio system resets, the project is marked as not a cloud project.
		/// </summary>
		private void audioSystemOnReset(object sender, AudioSystemResettedEventArgs e)
		{
			IoC.Get<IProvideProjectInfos>().IsCloudProject = false;
		}

		/// <summary>
		/// Attached in onLoginSucceeded. Every access-control change runs the whole login
		/// evaluation again, which may close the shell.
		/// </summary>
		private void AccessManager_OnAccessControlChanged(object sender, EventArgs e)
		{
			if (AccessManager.Instance != null)
				onLoginSucceeded();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// The private setter raises a change notification only when the value really differs. The
		/// same holds for the path and cloud properties below.
		/// </summary>
		public string CurrentProjectName
		{
			get { return m_currentProjectName; }
			private set
			{
				if (m_currentProjectName == value)
				{
					return;
				}
				m_currentProjectName = value;
				NotifyOfPropertyChange(() => CurrentProjectName);
			}
		}

		public string CurrentProjectPath
		{
			get { return m_currentProjectPath; }
			private set
			{
				if (m_currentProjectPath == value)
				{
					return;
				}
				m_currentProjectPath = value;
				NotifyOfPropertyChange(() => CurrentProjectPath);
			}
		}

		public bool IsCurrentProjectACloudProject
		{
			get { return m_isCurrentProjectACloudProject; }
			private set
			{
				if (m_isCurrentProjectACloudProject == value)
				{
					return;
				}
				m_isCurrentProjectACloudProject = value;
				NotifyOfPropertyChange(() => IsCurrentProjectACloudProject);
			}
		}

		#endregion

		#region Private Methods
		
		/// <summary>
		/// Chooses among three menu layouts. A cloud project shows Save with the cloud icon, plus
		/// Save As, Share and Versions. A local project with a path shows the local icon, Save As,
		/// Move to Cloud and Browse Autosaves, and hides Share. An unsaved project hides Save As,
		/// Move to Cloud and Autosaves, and shows Share. Versions is hidden in both local cases.
		/// </summary>
		private void evaluateMenuForSavingType(bool isCloud)
		{
			// Share is re-queried first, because its availability can change with the saving type.
			m_shareProjectActionMenuItem.ReEvaluateCanExecute();

			if (isCloud)
			{
				m_saveAsActionMenuItem.Visibility = Visibility.Visible;
				m_saveActionMenuItem.Icon = ImagesLibrary.Cloud;
				m_templateActionMenuItem.Icon = ImagesLibrary.Local;
				m_moveToCloudActionMenuItem.Visibility = Visibility.Collapsed;
				m_shareProjectActionMenuItem.Visibility = Visibility.Visible;
				m_versionsActionMenuItem.Visibility = Visibility.Visible;
				m_browseAutosavesActionMenuItem.Visibility = Visibility.Collapsed;
			}
			else
			{
				m_versionsActionMenuItem.Visibility = Visibility.Collapsed;

				// This reads CurrentProjectPath, so callers set the path before calling, as
				// ManagementService_CurrentPathChanged does.
				if (!String.IsNullOrWhiteSpace(CurrentProjectPath))
				{
					m_saveAsActionMenuItem.Visibility = Visibility.Visible;
					m_saveActionMenuItem.Icon = ImagesLibrary.Local;
					m_templateActionMenuItem.Icon = null;
					m_moveToCloudActionMenuItem.Visibility = Visibility.Visible;
					m_shareProjectActionMenuItem.Visibility = Visibility.Collapsed;
					m_browseAutosavesActionMenuItem.Visibility = Visibility.Visible;
				}
				else
				{
					m_saveActionMenuItem.Icon = null;
					m_saveAsActionMenuItem.Visibility = Visibility.Collapsed;
					m_moveToCloudActionMenuItem.Visibility = Visibility.Collapsed;
					m_shareProjectActionMenuItem.Visibility = Visibility.Visible;
					m_browseAutosavesActionMenuItem.Visibility = Visibility.Collapsed;
				}
			}
		}
		
		
		private void onIsCloudProjectChanged(object sender, ValueChangedEventArgs<bool> e)
		{
			evaluateMenuForSavingType(e.NewValue);
		}

		/// <summary>
		/// In Editing mode the convert-to-installation item is visible and views/hosts is hidden.
		/// Any other mode swaps the two.
		/// </summary>
		private void onProjectModeChanged(object sender, EventArgsWrapper<ProjectMode> e)
		{
			if (e.Value == ProjectMode.Editing)
			{
				m_convertToInstallSystemActionMenuItem.Visibility = Visibility.Visible;
				m_viewsHostsActionMenuItem.Visibility = Visibility.Collapsed;
			}
			else
			{
				m_convertToInstallSystemActionMenuItem.Visibility = Visibility.Collapsed;
				m_viewsHostsActionMenuItem.Visibility = Visibility.Visible;
			}
		}

		void onPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only LockUserInteraction matters here, because convert and bulk import use
			// !LockUserInteraction as their CanExecute.
			if (e.PropertyName != nameof(LockUserInteraction)) return;
			
			m_projectPropertiesActionMenuItem?.ReEvaluateCanExecute();
			m_viewsHostsActionMenuItem?.ReEvaluateCanExecute();
			m_convertToInstallSystemActionMenuItem?.ReEvaluateCanExecute();
			m_bulkEditImport?.ReEvaluateCanExecute();
			m_moveToCloudActionMenuItem?.ReEvaluateCanExecute();
		}

		private void Host_DesynchActionChanged(object sender, EventArgs e)
		{
			// The desync status display is refreshed from a task started with the SDK's
			// StartNewRecursive rather than inside the event.
			Task.Factory.StartNewRecursive(updateDisplayedDesyncBehaviour);
		}
		
		/// <summary>
		/// Only IsDeployed and IsDeploying re-query the three deploy-dependent items, and that runs
		/// on a thread-pool task.
		/// </summary>
		private void installationSystemManagerOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case nameof(InstallationSystemManager.IsDeployed):
				case nameof(InstallationSystemManager.IsDeploying):
					Task.Run(() =>
					{
						m_projectPropertiesActionMenuItem?.ReEvaluateCanExecute();
						m_viewsHostsActionMenuItem?.ReEvaluateCanExecute();
						m_convertToInstallSystemActionMenuItem?.ReEvaluateCanExecute();
					});
					break;
			}
		}

		private void loginManager_LoginSucceeded(object sender, UserInfo e)
		{
			// The login user name becomes the host email. The tracked Garsalin-user flag is set
			// when the name contains a fixed domain, compared case-insensitively.
			m_host.UserEmail = e.UserName;
			m_host.TrackedInfos.UserRegistered = true;
			m_host.TrackedInfos.IsGarsalinUser = e.UserName.Contains("@vendor.example", StringComparison.OrdinalIgnoreCase);

			// Raises an active event whose value reads "Name Surname (UserName)".
			FireEvent(true, "{4A3BA3CD-CACB-4BAB-85C2-6DF776D866A8}", $"{e.Name} {e.Surname} ({e.UserName})");
		}

		private void loginManager_LogoutSucceeded(object sender, EventArgs e)
		{
			// Logout undoes everything that loginManager_LoginSucceeded recorded.
			m_host.UserEmail = null;
			m_host.TrackedInfos.UserRegistered = false;
			m_host.TrackedInfos.IsGarsalinUser = false;
		}

		/// <summary>
		/// A login request from the status bar first logs out and raises LogoutSucceded. It then
		/// shows the login box and re-runs onLoginSucceeded, which closes the shell if the new
		/// login is not valid.
		/// </summary>
		private void loginStatus_OnLoginRequested(object sender, EventArgs e)
		{
			AccessManager.Instance.Logout();
			onLogoutSucceeded();

			IoC.Get<IArmoniaWindowManager>().ShowAccessManagerLoginBox();

			onLoginSucceeded();
		}

		/// <summary>
		/// A failed check notifies the user only when it was forced. A successful check stops
		/// unless a new last version exists. If the running version is flagged bad, a warning is
		/// shown and the download starts without asking. Otherwise a previously skipped version
		/// stays silent, the update box is shown, and only a Yes answer downloads.
		/// </summary>
		private void m_autoUpdater_CheckCompleted(IAutoUpdaterFeedManager feedManager, GarsalinSDK.AutoUpdate.Event.CheckCompletedEventArgs e)
		{
			if (!e.Success)
			{
				if (e.WasForced)
				{
					var title = LocalizationManager.GetResource<string>(AudioCommonTextKeys.Info);
					var body = LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.TEXT_CheckConnection);
					IoC.Get<INotificationProvider>().ShowNotification(title, body, NotificationType.Error, true);
				}

				return;
			}

			var version = e.LastVersion;

			if (!e.IsLastVersionNew || version == null)
			{
				return;
			}

			// A release entry that is marked bad and equals the running version forces the update
			// path.
			if (e.VersionsAvailable.Any(x => x.IsBad && x.ToVersion() == VersionHandler.Version))
			{
				IoC.Get<ShowMessageBox>().Invoke("This Armonia version has a critical issue that has been addressed in the newest version.\nArmonia will update on close to version " + version.Version,
					"Warning",
					MessageBoxButton.OK,
					MessageBoxImage.Information);
			}
			else
			{
				var skippedVersion = feedManager.GetSkippedVersion();
				// For example, if 3.2 was skipped and 3.2 is still the latest, nothing is shown. A
				// later 3.3 differs, so the prompt appears again.
				if (skippedVersion != null && skippedVersion == version.Version)
				{
					return;
				}

				var result = IoC.Get<ShowAutoUpdateMessageBox>().Invoke(e.VersionsValid);
				// Skip records the version and then also returns below, because Skip is not Yes.
				if (result == UI.AutoUpdateBox.AutoUpdateMessageBoxResult.Skip)
				{
					feedManager.SkipVersion(version.Version);
				}

				if (result != UI.AutoUpdateBox.AutoUpdateMessageBoxResult.Yes)
				{
					return;
				}
			}

			// The status bar is set to 0% before the first DownloadProgress event arrives.
			IoC.Get<ShowLocalizedDownloadStatusMessage>().Invoke(true, false, 0, TextKeysArmoniaCommon.DownloadingFile.LocalizationSource, TextKeysArmoniaCommon.DownloadingFile.Key, string.Empty);
			m_autoUpdater.DownloadManager.DoDownloadAsync(version);
		}

		private void m_autoUpdater_DownloadCompleted(IAutoUpdaterDownloadManager downloadManager, GarsalinSDK.AutoUpdate.Event.DownloadCompletedEventArgs e)
		{
			var downloadStatus = IoC.Get<StatusBar.DownloadStatus.ViewModel>();

			// In-progress is cleared on both outcomes. Only success sets the completed flag and
			// message; failure shows an error box.
			downloadStatus.DownloadInProgress = false;

			if (e.Success)
			{
				downloadStatus.DownloadSuccessfully = true;

				downloadStatus.SetLocalized(x => x.DownloadMessage, TextKeysArmoniaCommon.DownloadCompleted);
			}
			else
			{
				IoC.Get<ShowAdvancedMessageBox>().Invoke(LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.DownloadFailed),
					LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.DownloadFailedTitle),
					AdvancedMessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Copies each progress percentage straight to the status-bar download view model.
		/// </summary>
		private void m_autoUpdater_DownloadProgress(IAutoUpdaterDownloadManager downloadManager, GarsalinSDK.AutoUpdate.Event.DownloadProgressEventArgs e)
		{
			var downloadStatus = IoC.Get<StatusBar.DownloadStatus.ViewModel>();
			downloadStatus.DownloadPercentage = e.Percentage;
		}

		private void ManagementService_CurrentPathChanged(object sender, ValueChangedEventArgs<string> e)
		{
			// The path is updated before evaluateMenuForSavingType, because the local-layout
			// choice reads CurrentProjectPath.
			CurrentProjectPath = ManagementService.CurrentPath;
			var isCloud = IoC.Get<IProvideProjectInfos>().IsCloudProject;
			IsCurrentProjectACloudProject = isCloud;

			evaluateMenuForSavingType(isCloud);
		}

		private void onUserLoggedIn(object sender, EventArgsWrapper<string> e)
		{
			// Login and logout share one event identifier and differ only in the active flag; the
			// value is the user string from the access manager.
			FireEvent(active: true, eventIdentifier: "{041F4649-5A56-4102-ACC5-04347EEDC2D9}", e.Value);
		}

		private void onUserLoggedOut(object sender, EventArgsWrapper<string> e)
		{
			FireEvent(active: false, eventIdentifier: "{041F4649-5A56-4102-ACC5-04347EEDC2D9}", e.Value);
		}

		private void projectInfoProvider_ProjectNameChanged(object sender, ValueChangedEventArgs<string> e)
		{
			// A null or empty new name shows the placeholder. Path and cloud flag are refreshed
			// too, but the menu layout is not re-evaluated here.
			CurrentProjectName = string.IsNullOrEmpty(e.NewValue) ? m_noTitle : e.NewValue;

			CurrentProjectPath = (ManagementService.CurrentPath);
			var isCloud = IoC.Get<IProvideProjectInfos>().IsCloudProject;
			IsCurrentProjectACloudProject = isCloud;
		}



		/// <summary>
		/// Returns true only when the file exists, its text parses as a Version, and lastLicense is
		/// not newer. For example, a change version of 2.1 against an accepted 2.0 returns false,
		/// which leads to a prompt.
		/// </summary>
		private static bool checkAcceptedFile(Version lastLicense, string lastLicenseAcceptedFile)
		{
			if (!File.Exists(lastLicenseAcceptedFile))
				return false;

			if (!Version.TryParse(File.ReadAllText(lastLicenseAcceptedFile), out var lastLicenseAccepted))
				return false;

			return lastLicense <= lastLicenseAccepted;
		}

		/// <summary>
		/// Uses the bundled change version when the file exists and parses, and the host version
		/// otherwise. If the accepted record already covers it, the method returns true. Otherwise
		/// the user is prompted; declining returns false and stops startup. Accepting stores the
		/// compared version in the record.
		/// </summary>
		private bool checkAcceptedLicense()
		{
			var last_license_change = m_host.Info.GetResourcePath(LAST_LICENSE_CHANGE_FILE);
			var last_accepted_license = Path.Combine(m_host.Info.AppDataDirectory, LAST_LICENSE_ACCEPTED_FILE_NAME);

			if (File.Exists(last_license_change) && Version.TryParse(File.ReadAllText(last_license_change), out var last_checked_version))
			{
				if (checkAcceptedFile(last_checked_version, last_accepted_license))
				{
					return true;
				}

				if (!promptNewLicense())
				{
					return false;
				}

				// File.Copy without overwrite throws when the target exists, so any old record is
				// deleted first.
				if (File.Exists(last_accepted_license))
					File.Delete(last_accepted_license);
				File.Copy(last_license_change, last_accepted_license);

				return true;
			}
			else
			{
				if (checkAcceptedFile(m_host.Info.Version, last_accepted_license))
				{
					return true;
				}

				if (!promptNewLicense())
				{
					return false;
				}

				if (File.Exists(last_accepted_license))
					File.Delete(last_accepted_license);

				// Without a change file, the record holds the host version text followed by a line
				// break.
				using (var writer = File.CreateText(last_accepted_license))
					writer.WriteLine(m_host.Info.Version.ToString());

				return true;
			}
		}

		private bool checkLicense()
		{
			// For public beta builds, the license check is the beta-tester authorization of the
			// logged-in user.
			return isLoggedUserAuthorizedToBeta();
		}

		private void checkUpdateAvailability()
		{
			// Waits five seconds on a background task before starting the asynchronous check, so
			// the first load is not held up. The result arrives in m_autoUpdater_CheckCompleted.
			Task.Factory.StartNew(() =>
			{
				Thread.Sleep(5000);
				m_autoUpdater.FeedManager.CheckUpdateAsync();
			});
		}

		private void checkUserPermission()
		{
			// Iterates a copy of the entity collection while plugins attach or detach features on
			// the entities.
			var entities = new List<IEntity>(m_host.AudioSystem.Entities);

			foreach (var plugin in PluginManager.ActivePlugins.OfType<FeaturePlugin>())
			{
				foreach (var featureFactory in plugin.FeatureFactories)
				{
					foreach (var model in entities.OfType<IFeatureable>())
					{
						// For each feature factory of each active feature plugin, every
						// featureable entity is attached when the factory allows it, or detached
						// when it does not.
						if (featureFactory.CanAttach())
						{
							plugin.TryAttach(model);
						}
						else
						{
							plugin.TryDetach(model);
						}
					}
				}
			}

			// One try block wraps the whole loop, so an exception from one plugin skips the
			// remaining plugins and is logged as a warning.
			try
			{
				foreach (var plugin in PluginManager.ActivePlugins.OfType<INotifyUserLogin>())
				{
					plugin.OnLoginOccurred();
				}
			}
			catch (Exception ex)
			{
				ex.LogAsWarning("Exception while handling login on plugins");
			}
		}

		/// <summary>
		/// Startup gates, in order: the license must be accepted, a public beta needs an authorized
		/// beta tester, and the access manager login must be valid; with access control on and
		/// nobody logged in, the login box is offered first. False closes the shell.
		/// </summary>
		private bool doStartupCheck()
		{
			if (!checkAcceptedLicense())
				return false;

			if (VersionHandler.Type == VersionType.PublicBeta && !checkLicense())
				return false;

			var access_manager = AccessManager.Instance;
			// The login box is shown only when access control is on and nobody is logged in yet.
			if (access_manager != null && access_manager.IsAccessControlEnabled && !access_manager.IsLoggedIn)
				IoC.Get<IArmoniaWindowManager>().ShowAccessManagerLoginBox();

			onLoginSucceeded();
			// onLoginSucceeded has just set m_invalidAccessManagerLogin, and it has already
			// requested closing when the login is invalid.
			return !m_invalidAccessManagerLogin;
		}

		/// <summary>
		/// Creates the application menu items, wires them to their handlers and adds them to the
		/// shell menu.
		/// </summary>
		private void initializeMenu()
		{
			// New project resets the audio system asynchronously, passing true.
			m_newProjectActionMenuItem = new ActionMenuItem(TextKeysArmoniaCommon.MenuNewProject.GetString(), () => ManagementService.ResetAudioSystemAsync(true));
			m_saveActionMenuItem = new ActionMenuItem(TextKeysArmoniaCommon.MenuSaveProject.GetString(), DoSaveProject);
			m_saveAsActionMenuItem = new ActionMenuItem(TextKeysArmoniaCommon.MenuSaveProjectAs.GetString(), DoSaveProjectAs);
			m_templateActionMenuItem = new ActionMenuItem(TextKeysArmoniaCommon.MenuSaveTemplateAs.GetString(), DoSaveTemplateAs);
			// Move to Cloud is enabled through canMoveToCloud, and onPropertyChanged re-queries it
			// when LockUserInteraction changes.
			m_moveToCloudActionMenuItem = new ActionMenuItem(TextKeysArmoniaCommon.MenuMoveToCloud.GetString(), ShowSaveToCloudWindow, canMoveToCloud);
			m_shareProjectActionMenuItem = new ActionMenuItem(TextKeysArmoniaCommon.MenuShareProject.GetString(), () => IoC.Get<IArmoniaWindowManager>().ShowShareProjectBox());
			m_versionsActionMenuItem = new ActionMenuItem(TextKeysArmoniaCommon.MenuProjectVersions.GetString(), ShowProjectVersions);
			m_browseAutosavesActionMenuItem = new ActionMenuItem(TextKeysArmoniaCommon.MenuBrowseAutosaves.GetString(), ShowProjectVersionsAndBrowse);
			// Views/hosts only sets IsShownViewsHostTab; its availability comes from
			// CanViewHostAndChassisViews.
			m_viewsHostsActionMenuItem = new ActionMenuItem(TextKeysArmoniaCommon.MenuViewsHosts.GetString(), () => IoC.Get<IProvideProjectInfos>().IsShownViewsHostTab = true, CanViewHostAndChassisViews);
			// Convert switches the project mode to Installation and is disabled while user
			// interaction is locked.
			m_convertToInstallSystemActionMenuItem = new ActionMenuItem(TextKeysArmoniaCommon.MenuConvertToInstallSystem.GetString(), () => IoC.Get<IProvideProjectMode>().ProjectMode = ProjectMode.Installation, () => !LockUserInteraction);
			m_bulkEditImport = new ActionMenuItem(TextKeysArmoniaCommon.MenuBulkEditImport.GetString(), BulkEditImport, () => !LockUserInteraction);
			// Export is held in no field, so no visibility or CanExecute handler ever updates it.
			var bulkEditExport = new ActionMenuItem(TextKeysArmoniaCommon.MenuBulkEditExport.GetString(), BulkEditExport);

			// The order of this array is the order in which the items appear in the menu.
			foreach (var item in new[] { m_newProjectActionMenuItem, m_saveActionMenuItem, m_saveAsActionMenuItem, m_templateActionMenuItem, m_moveToCloudActionMenuItem, m_shareProjectActionMenuItem, m_versionsActionMenuItem, m_browseAutosavesActionMenuItem, m_viewsHostsActionMenuItem, m_convertToInstallSystemActionMenuItem, m_bulkEditImport, bulkEditExport })
				Menu.Items.Add(item);

			// The start mode raises no change, so the items are laid out for it here.
			onProjectModeChanged(this, new EventArgsWrapper<ProjectMode>(IoC.Get<IProvideProjectMode>().ProjectMode));
		}

		private bool isLoggedUserAuthorizedToBeta()
		{
			// Authorized when the logged-in user's info satisfies the host's beta-tester claim
			// expression.
			return IoC.Get<ILoginManager>().LoggedUserInfo.Satisfies(Host.BetaTesterClaimExpression);
		}

		private static void logExitStep(string message)
		{
			try
			{
				// The log is flushed after each step, so the exit trace is written even if the
				// process ends right after.
				LogManager.WriteInformation(message);
				LogManager.WriterManager.Flush();
			}
			catch
			{
				// The exit trace must never interfere with the shutdown
			}
		}

		protected void BulkEditImport()
		{
			// Both bulk-edit operations run as busy operations through DoAsyncBusyOperation.
			DoAsyncBusyOperation(() => ManagementService.BulkEditImport());
		}
		
		protected void BulkEditExport()
		{
			DoAsyncBusyOperation(() => ManagementService.BulkEditExport());
		}
		
		/// <summary>
		/// Called from doStartupCheck, after a status-bar login and on every access-control change.
		/// It accepts the login when access control is off or a user is logged in; otherwise, or
		/// when there is no access manager, it marks the login invalid and requests closing.
		/// </summary>
		private void onLoginSucceeded()
		{
			var access_manager = AccessManager.Instance;
			if (access_manager == null)
			{
				m_invalidAccessManagerLogin = true;
				TryClose();

				return;
			}

			// Removing before adding keeps exactly one subscription across repeated calls. The
			// same applies to the status-bar handler below.
			access_manager.OnAccessControlChanged -= AccessManager_OnAccessControlChanged;
			access_manager.OnAccessControlChanged += AccessManager_OnAccessControlChanged;

			var login_status = IoC.Get<StatusBar.LoginStatus.ViewModel>();
			if (login_status != null)
			{
				if (access_manager.IsAccessControlEnabled)
					login_status.UserName = access_manager.Username;

				// Logging in from the status bar is possible only while access control is enabled.
				login_status.CanLogin = access_manager.IsAccessControlEnabled;
				login_status.OnLoginRequested -= loginStatus_OnLoginRequested;
				login_status.OnLoginRequested += loginStatus_OnLoginRequested;
			}

			if (access_manager.IsLoggedIn || !access_manager.IsAccessControlEnabled)
			{
				m_invalidAccessManagerLogin = false;
				m_softwareStarted = true;

				LoginSucceded?.Invoke(this, EventArgs.Empty);

				// Plugins learn about the login only after LoginSucceded has been raised.
				checkUserPermission();

				
			}
			else
			{
				m_invalidAccessManagerLogin = true;
				TryClose();
			}
		}

		private void onLogoutSucceeded()
		{
			LogoutSucceded?.Invoke(this, EventArgs.Empty);
		}

		private void showAbout()
		{
			// The About box is created on first use and reused afterwards.
			m_aboutBox ??= new AboutBox(m_host.Info);
			IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this, m_aboutBox);
		}
		
		private static bool promptNewLicense()
		{
			// Any non-zero result from the license box counts as acceptance; zero means the user
			// declined.
			return IoC.Get<ShowAcceptNewLicenseBox>().Invoke() != 0;
		}

		private void setupMacOSNativeMenu()
		{
			// If the application has no native menu, nothing is added.
			var nativeMenu = NativeMenu.GetMenu(Avalonia.Application.Current!);

			if (nativeMenu == null)
			{
				return;
			}

			// Create a standard About item
			var aboutMenuItem = new NativeMenuItem(TextKeysArmoniaViews.AboutBox_AboutArmonia.GetString());
			aboutMenuItem.Click += (_, _) =>
			{
				// The handler is invoked on the current dispatcher of the thread raising Click.
				Dispatcher.CurrentDispatcher.Invoke(showAbout);
			};
			// About is inserted at index 0 and Options at index 1, so both come before any
			// existing native items.
			nativeMenu.Items.Insert(0, aboutMenuItem);

			// Create an Options menu item
			var optionsMenuItem = new NativeMenuItem(AudioCommonTextKeys.Options.GetString());
			optionsMenuItem.Click += (_, _) =>
			{
				Dispatcher.CurrentDispatcher.Invoke(ShowOptions);
			};
			nativeMenu.Items.Insert(1, optionsMenuItem);

		}

		/// <summary>
		/// AskUser shows the status with a false flag; both forceful modes show it with a true
		/// flag. Any other mode throws ArgumentOutOfRangeException.
		/// </summary>
		private void updateDisplayedDesyncBehaviour()
		{
			switch (m_host.DesynchAction)
			{
				case DesynchHandlingMode.AskUser:
					IoC.Get<ShowDesyncBehavior>().Invoke(false, TextKeysArmoniaCommon.DesynchActionAskUser.LocalizationSource, TextKeysArmoniaCommon.DesynchActionAskUser.Key);
					break;
				case DesynchHandlingMode.ForcefullyReadBoards:
					IoC.Get<ShowDesyncBehavior>().Invoke(true, TextKeysArmoniaCommon.DesynchActionForcefullyRead.LocalizationSource, TextKeysArmoniaCommon.DesynchActionForcefullyRead.Key);
					break;
				case DesynchHandlingMode.Forcefully:
					IoC.Get<ShowDesyncBehavior>().Invoke(true, TextKeysArmoniaCommon.DesynchActionForcefully.LocalizationSource, TextKeysArmoniaCommon.DesynchActionForcefully.Key);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Decides whether a copied status tree may override the target. A null argument returns
		/// No. A valid target uses its ICheckCanPaste answer, or allows the paste when it has none.
		/// An invalid target falls through to the generic "cannot override" message below.
		/// </summary>
		protected override AdvancedMessageBoxResult CheckEntityStatusCompatibility(AudioSystemStatusEntity statusTree, IEntity target, bool silent = false, bool multiSelection = false)
		{
			const AdvancedMessageBoxResult defaultResult = AdvancedMessageBoxResult.No;

			if (statusTree == null || target == null)
			{
				return defaultResult;
			}

			// Either model lookup can yield null, and the generic message then formats a null
			// model name.
			var targetModel = m_host.AudioSystem.ModelManager.GetModel(target.Model.UniqueId);
			var statusModel = m_host.AudioSystem.ModelManager.GetModel(statusTree.ModelId);

			CanPasteResult canOverride;
			if (target.IsValidTarget(statusTree))
			{
				var checkPaste = target as ICheckCanPaste;
				canOverride = checkPaste != null ? checkPaste.CanPaste(statusTree, statusModel) : CanPasteResult.AllowPaste;
			}
			else
			{
				canOverride = CanPasteResult.CannotPasteInvalidTarget;
			}

			var statusModelName = statusModel != null ? statusModel.Name : null;
			var targetModelName = targetModel != null ? targetModel.Name : null;

			switch (canOverride)
			{
				case CanPasteResult.CannotOverrideWIP:
					ShowMessageBox(string.Format(LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.CannotOvverrideFromToACustomModel)),
						LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.CannotOverrideSettingsExclamation),
						MessageBoxButton.OK,
						MessageBoxImage.Error);
					return defaultResult;
				case CanPasteResult.CannotOverrideAssignedToGroup:
					ShowMessageBox(string.Format(LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.CannotOverrideAssignedToGroupSettings)),
						LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.CannotOverrideSettingsExclamation),
						MessageBoxButton.OK,
						MessageBoxImage.Warning);
					return defaultResult;
				case CanPasteResult.AllowPaste:
					// When silent, Yes is returned without a prompt. A multi-selection prompt adds
					// Cancel, so the caller can stop the whole batch.
					return !silent
						? multiSelection
							? ShowAdvancedMessageBox(LocalizationManager.GetResource<string>(AudioCommonTextKeys.ConfirmOverrideSettings),
								LocalizationManager.GetResource<string>(AudioCommonTextKeys.OverrideSettingsQuestion),
								AdvancedMessageBoxButton.YesNoCancel,
								MessageBoxImage.Question)
							: ShowAdvancedMessageBox(LocalizationManager.GetResource<string>(AudioCommonTextKeys.ConfirmOverrideSettings),
								LocalizationManager.GetResource<string>(AudioCommonTextKeys.OverrideSettingsQuestion),
								AdvancedMessageBoxButton.YesNo,
								MessageBoxImage.Question)
						: AdvancedMessageBoxResult.Yes;
				case CanPasteResult.MissingTargetSendChannelToStore_Locked:
					return ShowAdvancedMessageBox(TextKeysArmoniaCommon.ConfirmOverrideSettingsLockWillStore.GetString(),
						TextKeysArmoniaCommon.OverrideSettingsLockWilStoreQuestion.GetString(),
						AdvancedMessageBoxButton.YesNo,
						MessageBoxImage.Question);
				case CanPasteResult.PresetIsLocked:
					return ShowAdvancedMessageBox(TextKeysArmoniaCommon.PresetLockedAndCantBeStored.GetString(),
						AudioCommonTextKeys.Error.GetString(),
						AdvancedMessageBoxButton.YesNo,
						MessageBoxImage.Question);
			}

			// Reached by CannotPasteInvalidTarget and by any result without its own case. The user
			// is warned and the default No is returned.
			ShowMessageBox(string.Format(LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.CannotOverrideSettingsFormat), statusModelName, targetModelName),
				LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.CannotOverrideSettingsExclamation),
				MessageBoxButton.OK,
				MessageBoxImage.Warning);

			return defaultResult;
		}

		/// <summary>
		/// Counts entities whose name starts with the given name, using the editable remote name
		/// for remoteable entities. For example, with "Amp" and "Amp 2" present, the count is 2.
		/// After adding, the name becomes the copied-name format with 2; before adding, it uses 3.
		/// With no match before adding, the plain name is returned.
		/// </summary>
		protected override string CreateEntityCopyName(string name, bool beforeAdd = false, bool startFromOne = false)
		{
			int matchCount = 0;

			// startFromOne raises the count by one but lowers value by one. The numbers stay the
			// same while the threshold for formatting drops: with no matches before adding, the
			// copied-name format with 1 is produced.
			if (startFromOne)
			{
				matchCount++;
			}

			foreach (var entity in m_host.AudioSystem.Entities)
			{
				var remEntity = entity as RemoteableEntity;

				if (remEntity != null)
				{
					if (remEntity.RemoteableName.EditableState.StartsWith(name))
						matchCount++;
				}
				else if (entity.Name.StartsWith(name))
				{
					matchCount++;
				}
			}

			var format = LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.CopiedNameFormat);
			var value = matchCount;

			if (startFromOne)
			{
				value--;
			}

			string copyName;

			if (beforeAdd)
			{
				value++;
				copyName = matchCount >= 1 ? string.Format(format, name, value) : name;
			}
			else
			{
				copyName = matchCount > 1 ? string.Format(format, name, value) : name;
			}

			return copyName;
		}

		protected override void OnActivate()
		{
			base.OnActivate();

			// The main system pane is activated after the base activation.
			ActivateItem(MainSystemPane);
		}

		/// <summary>
		/// Re-applies the project name when the culture changes, keeping the placeholder for an
		/// empty name.
		/// </summary>
		protected override void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture)
		{
			base.OnCultureChanged(oldCulture, newCulture);

			var projectInfoProvider = IoC.Get<IProvideProjectInfos>();
			var projectName = projectInfoProvider.ProjectName;
			CurrentProjectName = string.IsNullOrEmpty(projectName) ? m_noTitle : projectName;
		}

		protected override void OnInitialize()
		{
			// The Ready status is posted before the base initialization runs.
			IoC.Get<ShowLocalizedStatusMessage>().Invoke(LogMessageType.Success, AudioCommonTextKeys.Ready.LocalizationSource, AudioCommonTextKeys.Ready.Key);
			
			base.OnInitialize();
		}
		
		/// <summary>
		/// Re-selecting a tracked pane moves it to the end, so index 0 is always the least recently
		/// selected. Untracked panes are ignored.
		/// </summary>
		protected override void OnSelectedPaneChanged(IShellPane oldValue, IShellPane newValue)
		{
			lock (m_activatedEntityPanes)
			{
				if (m_activatedEntityPanes.Contains(newValue))
				{
					m_activatedEntityPanes.Remove(newValue);
					m_activatedEntityPanes.Add(newValue);
				}
			}
		}

		/// <summary>
		/// On the first load only: the update check is scheduled, the shell goes busy, and after a
		/// one-second delay the plugins start, startup is signalled and the gates run. A failed
		/// gate closes the shell. Otherwise the audio system resets, crash recovery may run, and
		/// the startup file opens. When the busy lock is released, busy is cleared and templates
		/// may be offered.
		/// </summary>
		protected override void OnViewLoaded(object view)
		{
			base.OnViewLoaded(view);

			if (m_isFirstLoad)
			{
				m_isFirstLoad = false;

				checkUpdateAvailability();

				// pick a dispatcher for this busy op
				var dispatcher = (System.Windows.Application.Current != null)
					? System.Windows.Application.Current.Dispatcher
					: Dispatcher.CurrentDispatcher;

				IsBusy = true;

				DispatcherDelayedCall.Invoke(() =>
				{
					m_host.StartPluginsAutomations();
					m_host.SignalStartupCompleted();

					if (!doStartupCheck())
					{
						TryClose();
						IsBusy = false;
						return;
					}

					ManagementService.ResetAudioSystem(false);

					// With no file on the command line, the status saved after a crash is offered.
					if (string.IsNullOrWhiteSpace(m_host.StartupPawPath))
						ManagementService.EmergencyStatusExportRecovery();

					OpenOnStartupManager.TryOpenFile(m_host.StartupPawPath, false);

					// The lambda runs only after the busy lock is released, so templates are not
					// offered while the startup file is still opening.
					WaitBusyLockAsync(() =>
					{
						IsBusy = false;

						// On startup, if startup path is not defined
						// and there's no project - user has opened the software for the first time: suggest templates
						if (string.IsNullOrWhiteSpace(m_host.StartupPawPath) &&
							string.IsNullOrWhiteSpace(ManagementService.CurrentPath))
						{
							IoC.Get<IArmoniaWindowManager>().ShowTemplateRecentBox();
						}
					});

				}, TimeSpan.FromSeconds(1), dispatcher);
			}
		}

		#endregion

		#region Overrides of Shell

		/// <summary>
		/// The prompt appends the reminder of the first linked, non-desynchronized entity whose
		/// model provides one. With access control on and no user logged in, only Yes/No is offered
		/// with Yes as default; otherwise Yes/No/Cancel defaults to Cancel. Before startup, or with
		/// no modifications, the method returns No without a prompt.
		/// </summary>
		public override MessageBoxResult AskForSaveBeforeClose()
		{
			string message = LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.ConfirmApplicationExit);

			var modelWithExitReminder = AudioHost.AudioSystem.Entities.OfType<RemoteableEntity>().FirstOrDefault(x => x.Model is IProvideExitReminder && x.LinkState != LinkState.AsDesynch);

			if (modelWithExitReminder != null)
			{
				message += Environment.NewLine + Environment.NewLine + ((IProvideExitReminder)modelWithExitReminder.Model).ModelReminder;
			}

			var buttons = AccessManager.Instance.IsAccessControlEnabled && !AccessManager.Instance.IsLoggedIn ? MessageBoxButton.YesNo : MessageBoxButton.YesNoCancel;
			var standardresult = AccessManager.Instance.IsAccessControlEnabled && !AccessManager.Instance.IsLoggedIn ? MessageBoxResult.Yes : MessageBoxResult.Cancel;

			if (!m_softwareStarted)
				return MessageBoxResult.No;

			if (IoC.Get<IModificationManager>().IsModified)
			{
				return ShowMessageBox(message,
					LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.ExitQuestion),
					buttons,
					MessageBoxImage.Question,
					standardresult);
			}

			return MessageBoxResult.No;
		}

		// Ask for save all audio systems, implemented then by each project model manager 
		public override void CanClose(Action<bool> callback)
		{
			// Decides closing. A forceful shutdown or an invalid login closes at once. A running
			// update download needs a confirmation. The unsaved-changes answer then refuses on
			// Cancel, saves first on Yes, or closes now.
			logExitStep(string.Format("Exit: the shell was asked whether it can close (forceful: {0})", Bootstrapper<IShell, Host>.IsShutdownForceful));

			if (Bootstrapper<IShell, Host>.IsShutdownForceful || m_invalidAccessManagerLogin)
			{
				callback(true);
				return;
			}

			// whether an auto-update download is still running, closing now would abort it
			// while the user is forced to wait for it to complete: ask for a confirmation
			if (m_autoUpdater.CurrentUpdateStatus == AutoUpdaterStatus.Downloading)
			{
				var downloadChoice = ShowMessageBox(LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.AutoUpdateAborting),
					LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.ExitQuestion),
					MessageBoxButton.YesNo,
					MessageBoxImage.Question,
					MessageBoxResult.No);

				// The confirmation defaults to No, so only an explicit Yes lets closing continue
				// and abort the download.
				if (downloadChoice == MessageBoxResult.No)
				{
					logExitStep("Exit: refused, the user kept the auto update download running");
					callback(false);
					return;
				}
			}

			// The pending culture is reverted whatever the answer, including when closing is
			// refused.
			var result = AskForSaveBeforeClose();
			logExitStep(string.Format("Exit: the unsaved changes prompt was answered '{0}'", result));

			// Revert any saved setting of culture to be booted to
			GeneralOptionTab.ChangeCulture(GeneralOptionTab.NewCultureInfoPending, false);

			// Do not close if user hit x or Cancel was pressed
            if (result == MessageBoxResult.Cancel && m_softwareStarted)
			{
				logExitStep("Exit: refused by the user at the unsaved changes prompt");
				callback(false);
				return;
			}

			bool closeNow = true;

			// Save project before closing!
			if (result == MessageBoxResult.Yes && m_softwareStarted)
			{
				// On Yes the callback receives false now. A single background task saves and then
				// calls TryClose, and a failed save leaves the shell open.
				logExitStep("Exit: deferred, saving the audio system status first");
				Task.Factory.StartNewSingle(() =>
				{
					logExitStep("Exit: saving the audio system status");

					var successful = ManagementService.SaveAudioSystemStatusOverCurrent();

					// if access control is enabled but no one is logged-in
					// we should reset "successful" to true because we don't gave a proper status to save
					if (AccessManager.Instance.IsAccessControlEnabled && !AccessManager.Instance.IsLoggedIn)
						successful = true;

					logExitStep(string.Format("Exit: the audio system status was saved, closing: {0}", successful));

					if (successful)
					{
						TryClose();
					}
				});

				closeNow = false;
			}

			// Executed once shell can close and save dialog is shown only once
			callback(closeNow);

			// The wait cursor, the short pause and the update notice happen only when closing
			// immediately, not after a deferred save.
			if (closeNow)
			{
				logExitStep("Exit: closing the shell");

				CursorHandler.SetCursor(Cursors.Wait);

                // decoupage will freeze the application so there's not even the time wo see the cursor,
                // so we put a Tread.Sleep a little longer to give user the feeling that Armonia is closing.
                Thread.Sleep(250);

				// When the updater is ready to install, the user is told the update is starting.
				if (m_autoUpdater.CanStartAutoUpdate())
				{
					ShowMessageBox(LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.AutoUpdateStarting),
						"Update",
						MessageBoxButton.OK,
						MessageBoxImage.Information);
				}
            }
		}

		public override void DeactivateItem(IShellPane item, bool close = false)
		{
			// Only a real close drops the pane from tracking, so the MAX_OPEN_DETAILS cap counts
			// panes that are still open.
			if (close)
			{
				lock (m_activatedEntityPanes)
				{
					m_activatedEntityPanes.Remove(item);
				}
			}

			base.DeactivateItem(item, close);
		}

		public override void HideDetails(IEntity entity)
		{
			// With a workspace as main pane, details are hidden inside it rather than as separate
			// panes, and the same holds in ShowDetails.
			if (MainSystemPane is IWorkspace workspace)
			{
				workspace.HideDetails(entity);
				return;
			}

			base.HideDetails(entity);
		}

		public override void PasteStatus(string tag, IComponentContainer target)
		{
			// The paste happens only after a Yes, and any exception from it is reported in an
			// error box instead of propagating.
			var answer = ShowMessageBox(LocalizationManager.GetResource<string>(AudioCommonTextKeys.ConfirmOverrideSettings),
				LocalizationManager.GetResource<string>(AudioCommonTextKeys.OverrideSettingsQuestion),
				MessageBoxButton.YesNo,
				MessageBoxImage.Question);

			if (answer == MessageBoxResult.Yes)
			{
				try
				{
					base.PasteStatus(tag, target);
				}
				catch (Exception exc)
				{
					ShowMessageBox(LocalizationManager.GetResource<string>(Armonia.Common.Localization.Helper.LocalizationSource, exc.Message, MissingLocalizationPolicy.Default, "OperationFailed"),
						null,
						MessageBoxButton.OK,
						MessageBoxImage.Error);
				}
			}
		}

		/// <summary>
		/// Builds a confirmation that lists the selected entities and removes them only on Yes. An
		/// empty selection returns without asking. A wrapper whose GPI is assigned to a physical
		/// entity in the same selection is dropped from the list, the count and the removal passed
		/// to the base method.
		/// </summary>
		public override void RemoveEntities(IEnumerable<IEntity> entities)
		{
			var entitiesList = entities.ToList();
			var entitiesToRemove = new List<IEntity>();
			var count = entitiesList.Count;

			if (count == 0)
			{
				return;
			}

			string message;
			string title;

			if (count == 1)
			{
				var single = entitiesList.First();
				// A single entity is shown as "- Name (ModelName)".
				message = string.Format(LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.ConfirmRemoveSingleEntityFormat), "- " + single.Name + " (" + single.Model.Name + ")");
				title = LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.RemoveSingleEntityQuestion);
			}
			else
			{
				int listedCount = 0;
				var summary = new System.Text.StringBuilder();

				foreach (var entity in entitiesList)
				{
					if (entity is IProvideGpiWrappers && entitiesList.OfType<IPhysicalEntity>().Where(p => p.AssignedGpi != null).Any(p => p.AssignedGpi.RootEntity == entity))
					{
						// This is a wrapper that will be removed along with this entity: skip it
						entitiesToRemove.Add(entity);
						continue;
					}

					// Checked before appending, so six names are listed and the ellipsis stands
					// only for a further entry.
					if (listedCount > MAX_REMOVE_ENTRIES)
					{
						summary.AppendLine("...");
						break;
					}

					summary.AppendFormat("- {0} ({1}){2}", entity.Name, entity.Model.Name, Environment.NewLine);
					listedCount++;
				}

				// The count shown excludes the dropped wrappers. For example, five entities of
				// which one is such a wrapper report 4.
				message = string.Format(LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.ConfirmRemoveMultipleEntitiesFormat), count - entitiesToRemove.Count, summary);
				title = LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.RemoveMultipleEntitiesQuestion);
			}

			// Prepare the final confirmation message
			entitiesList.RemoveRange(entitiesToRemove);
			// At most one exit reminder is appended, taken from the first remaining linked entity
			// whose model provides one.
			foreach (var entity in entitiesList)
			{
				var abstraction = entity.Model as IProvideExitReminder;
				if (abstraction != null)
				{
					var realEntity = entity as RemoteableEntity;
					if (realEntity != null && realEntity.LinkState != LinkState.AsDesynch)
					{
						message += Environment.NewLine + Environment.NewLine + abstraction.ModelReminder;
						break; // prompt the reminder only once
					}
				}
			}

			if (ShowMessageBox(message,
				title,
				MessageBoxButton.YesNo,
				MessageBoxImage.Question) == MessageBoxResult.Yes)
				base.RemoveEntities(entitiesList);
		}

		/// <summary>
		/// A workspace main pane handles details itself. Otherwise an existing pane with the
		/// entity's Guid is reused or a view model is built, then wrapped according to its type.
		/// The pane is tracked and activated, and a ninth tracked pane closes the least recently
		/// selected one first.
		/// </summary>
		public override IShellPane ShowDetails(IEntity entity)
		{
			if (MainSystemPane is IWorkspace workspace)
			{
				workspace.ShowDetails(entity);

				return workspace;
			}

			IShellPane shellPane = null;

			if (CanShowDetails(entity) || CanShowDetailsFromWidget(entity))
			{
				ViewModelManager.ResetLastRemovedGuid();

				var guid = entity.Id;
				var existing = Panes.FirstOrDefault(x => x.Guid == guid);
				var viewmodel = existing ?? ViewModelBuilder.CreateFromInstance(entity, null);

				// A localizable entity view model receives the entity as its model and gets an
				// entity pane wrapper. Other non-pane view models get a content wrapper, and a
				// null view model gets a details wrapper.
				if (viewmodel is BaseLocalizableScreenViewModel<IEntity> model)
				{
					model.Model = entity;
					shellPane = new EntityViewModelShellPane(model) { ImageUri = new Uri("pack://application:,,,/Resources/Images/16/Details.png") };
				}
				else if (viewmodel is IShellPane)
				{
					shellPane = (IShellPane)viewmodel;
				}
				else if (viewmodel != null)
				{
					shellPane = new ContentShellPane(viewmodel) { ImageUri = new Uri("pack://application:,,,/Resources/Images/16/Details.png") };
				}
				else
				{
					shellPane = new EntityDetailsWrapperShellPane(entity) { ImageUri = new Uri("pack://application:,,,/Resources/Images/16/Details.png") };
				}
			}

			if (shellPane != null)
			{
				IShellPane thisToDispose = null;

				lock (m_activatedEntityPanes)
				{
					if (!m_activatedEntityPanes.Contains(shellPane))
					{
						m_activatedEntityPanes.Add(shellPane);
					}

					// Only the oldest pane is picked inside the lock. Closing it happens outside,
					// through DeactivateItem, which removes it from the list.
					if (m_activatedEntityPanes.Count > MAX_OPEN_DETAILS)
					{
						thisToDispose = m_activatedEntityPanes[0];
					}
				}

				if (thisToDispose != null)
				{
					DeactivateItem(thisToDispose, true);
				}

				ActivateItem(shellPane);
			}

			return shellPane;
		}

		#endregion
		
		public void FireEvent(bool active, string eventIdentifier, params object[] values)
		{
			// The handler is copied to a local first, so an unsubscribe between the null check and
			// the call cannot cause a null invocation.
			var raiseEventHandler = RaiseEvent;
			if (raiseEventHandler != null)
			{
				raiseEventHandler(this, new GarsalinEvent(active, eventIdentifier, values));
			}
		}
	}
}
