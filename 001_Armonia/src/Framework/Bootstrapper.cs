/*
 * Drives application startup. It loads or migrates settings, hooks global exception handlers that
 * report the failure and shut down, registers host-backed services for composition, and restores
 * the main window's placement and chrome. m_settings is created in InitializeRuntime and is passed
 * on by InitializeHost, InitializeLogWriterManager and BeforeHostInit, so those overrides must run
 * after it. The static exported methods give dialog and status-bar entry points to the rest of the
 * app. They route through IoC once IsReady turns true at the end of AfterConfigure, and before
 * that some of them fall back to plain message boxes owned by the main window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.IO;
using File = System.IO.File;
using Path = System.IO.Path;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Xml.Linq;
using Armonia.AutoTest;
using Armonia.Common;
using Armonia.Common.Localization;
using Armonia.Common.Services;
using Armonia.Common.Settings;
using Armonia.DataManager;
using Armonia.Model;
using Armonia.ServicesManager;
using Armonia.UI;
using Armonia.UI.AcceptLicenseBox;
using Armonia.UI.Shell;
using Armonia.UI.SplashScreen;
using Armonia.UI.TemplateBox;
using Armonia.UI.Views.Localization;
using Armonia.UI.AutoUpdateBox;
using AvaloniaUI.Xpf.WpfAbstractions;
using Caliburn.Micro;
using SollaZaCommon.Interfaces;
using GarsalinSDK;
using GarsalinSDK.Audio.Common.Equalizers.Interfaces;
using GarsalinSDK.Audio.Common.InstallSys;
using GarsalinSDK.Audio.Entities;
using GarsalinSDK.Audio.Entities.AutoTests;
using GarsalinSDK.Audio.Entities.Interfaces;
using GarsalinSDK.Audio.Entities.InstallSys.Interfaces;
using GarsalinSDK.Audio.Entities.InstallSys;
using GarsalinSDK.Audio.Projects;
using GarsalinSDK.Audio.Projects.Interfaces;
using GarsalinSDK.Audio.Projects.Cloud;
using GarsalinSDK.AutoUpdate.Interfaces;
using GarsalinSDK.CurvesAnalyzer.Interfaces;
using GarsalinSDK.Configuration;
using GarsalinSDK.Controls;
using GarsalinSDK.Controls.DragDrop;
using GarsalinSDK.DataMining.Interfaces;
using GarsalinSDK.Diagnostics;
using GarsalinSDK.Diagnostics.Exceptions;
using GarsalinSDK.Diagnostics.Logging;
using LogManager = GarsalinSDK.Diagnostics.Logging.LogManager;
using GarsalinSDK.Entities;
using GarsalinSDK.Entities.Interfaces;
using GarsalinSDK.Events;
using GarsalinSDK.Events.Interfaces;
using GarsalinSDK.Events.Manager;
using GarsalinSDK.Extensions;
using GarsalinSDK.Globalization;
using GarsalinSDK.Globalization.Interfaces;
using GarsalinSDK.IO;
using GarsalinSDK.Interfaces;
using GarsalinSDK.MVVM;
using GarsalinSDK.MVVM.Interfaces;
using GarsalinSDK.MVVM.SelectPathDialog;
using GarsalinSDK.MVVM.Windows;
using GarsalinSDK.MVVM.Windows.Extensions;
using GarsalinSDK.MVVM.Windows.Interfaces;
using GarsalinSDK.MVVM.Windows.MessageBoxes;
using GarsalinSDK.Network;
using GarsalinSDK.Plugins;
using GarsalinSDK.Windows;
using GarsalinSDK.Windows.Dialogs;
using GarsalinSDK.Windows.Extensions;
using GarsalinSDK.WebSDK;
using GarsalinSDK.WebSDK.OAuth.Interfaces;
using GarsalinSDK.WebSDK.OEM.Interfaces;
using Syncfusion.Licensing;
using Avalonia.Platform;
using Avalonia.Threading;
using CurrentWindowToolsStatus = Armonia.Shell.StatusBar.CurrentWindowToolsStatus;
using DesynchAction = Armonia.Shell.StatusBar.DesynchAction;
using DownloadStatus = Armonia.Shell.StatusBar.DownloadStatus;
using MessageStatus = Armonia.Shell.StatusBar.MessageStatus;
using SaveStatus = Armonia.Shell.StatusBar.SaveStatus;

namespace Armonia.Framework
{
	public class Bootstrapper : Bootstrapper<IShell, Host>.WithPlugins.WithSplashScreen<ISplashScreen>
	{
		/// <summary>
		/// Set only in AfterConfigure, just before base.AfterConfigure. Until then IsReady is
		/// false, and the exported dialog methods that check it avoid IoC.
		/// </summary>
		private static Bootstrapper m_bootstrapper;

		/// <summary>
		/// Shared by the WPF and Avalonia dispatcher handlers. Only the first unhandled dispatcher
		/// exception from either one is reported and triggers shutdown. Later ones are still marked
		/// handled, but are otherwise dropped.
		/// </summary>
		private static bool m_unhandledDispatcherExceptionSignaled;

		/// <summary>
		/// Latched on the first report and not cleared anywhere in this class, so the emergency
		/// status export runs at most once per process.
		/// </summary>
		private static bool m_alreadyReportingException;

		/// <summary>
		/// Created in BeforeHostInit and exported in ConfigureServiceProviderBatch as the
		/// IEventAggregator instance.
		/// </summary>
		private IEventAggregator m_eventAggregator;

		/// <summary>
		/// Stays null unless AfterHostInit finds "--autotest" followed by the path of an existing
		/// file.
		/// </summary>
		private AutoTester m_autoTester;

		/// <summary>
		/// One instance exported under both ILoginManager and IOemLoginManager, so both interfaces
		/// resolve to the same object.
		/// </summary>
		private ArmoniaLoginManager m_loginManager;

		/// <summary>
		/// Exported as ICultureHost, and synced with the WPF dispatcher in AfterConfigure.
		/// </summary>
		private CultureHost m_cultureHost;

		/// <summary>
		/// Created in InitializeRuntime, shared with the host, the log writer manager and the
		/// culture host, and updated with window placement when the main window closes.
		/// </summary>
		private SettingsManager<ArmoniaSettings> m_settings;

		/// <summary>
		/// The object cast makes this a plain reference check, whatever equality operators the type
		/// declares.
		/// </summary>
		public static bool IsReady => (object)m_bootstrapper != null;

		/// <summary>
		/// Runs these steps in order: log the message, record it for data mining, export the status
		/// once, show the box, then flush the logs. Diagnostics and the box each sit in their own
		/// try, so a failure in tracking or export still lets the box appear. The final flush runs
		/// even if the box fails. The log message is built once and reused as the box text when IoC
		/// is not ready.
		/// </summary>
		internal static void ReportException(Exception exception, string title = null)
		{
			string logMessage = exception.GetLogMessage(title);
			LogManager.WriteError(logMessage);
			try
			{
				// Data-mining tracking is skipped until the bootstrapper is ready. Before that,
				// the exception is only logged, exported and shown.
				ISupportDataMining supportDataMining = (IsReady ? IoC.Get<ISupportDataMining>() : null);
				if (supportDataMining != null)
				{
					supportDataMining.TrackedInfos.AddException(exception);
				}
				// The latch is set before the export is attempted, so a second exception thrown
				// during the export does not start another export.
				if (!m_alreadyReportingException)
				{
					m_alreadyReportingException = true;
					EmergencyStatusExport();
				}
			}
			catch (Exception diagnosticsException)
			{
				diagnosticsException.LogAsError("Error while collecting the diagnostics of a reported exception");
			}
			try
			{
				ShowExceptionBox(exception, title, logMessage);
			}
			catch (Exception boxException)
			{
				boxException.LogAsError("Error while showing the exception box of a reported exception");
			}
			// Flushing last gets the error, and any diagnostics failures logged above, to the
			// writers before the callers run Shutdown.
			LogManager.WriterManager.Flush();
		}

		/// <summary>
		/// Resolves the management service through IoC without checking IsReady. A failure to
		/// resolve the service, or to export, is logged here and never reaches ReportException's
		/// box.
		/// </summary>
		private static void EmergencyStatusExport()
		{
			try
			{
				IoC.Get<IAudioSystemManagementService>().EmergencyStatusExport();
			}
			catch (Exception exception)
			{
				exception.LogAsError("Error trying to save the status after an unhandled exception");
			}
		}

		/// <summary>
		/// Once ready, the IoC window manager is used. Otherwise, on non-Windows platforms the
		/// Avalonia picker is tried first and its result is used when it is not null. If it is
		/// null, a native dialog is built from the options. A file dialog returns its filter index
		/// and file names, a folder dialog returns index -1 and the chosen path. A cancel, or a
		/// dialog of any other type, yields a result that carries only the filter.
		/// </summary>
		[Export(typeof(ShowSelectPathDialog))]
		public static SelectedPathDialogResult ShowSelectPathDialog(SelectPathDialogOptions options)
		{
			if (IsReady)
			{
				return IoC.Get<IWindowManagerEx>().ShowSelectPathDialog(null, options);
			}
			Window owner = Application.Current?.MainWindow;
			string filter = options.Filter ?? string.Empty;
			// The property pattern only matches a non-null result, so a null picker result falls
			// through to the native dialog code below.
			if (!OperatingSystem.IsWindows() && AvaloniaPathPicker.ShowDialog(owner, options) is { } value)
			{
				return value;
			}
			switch (WindowManagerEx.CreatePathDialog(options))
			{
			case FileDialog fileDialog:
				if (fileDialog.ShowDialog(owner) == true)
				{
					return new SelectedPathDialogResult(filter, fileDialog.FilterIndex, fileDialog.FileNames);
				}
				break;
			case FolderBrowserDialog folderBrowserDialog:
				if (folderBrowserDialog.ShowDialog(owner) == true)
				{
					return new SelectedPathDialogResult(filter, -1, folderBrowserDialog.SelectedPath);
				}
				break;
			}
			return new SelectedPathDialogResult(filter);
		}

		/// <summary>
		/// Before IoC is ready, the box is owned by the main window when one exists, so it stays
		/// modal to it. Right-to-left options come from the current culture.
		/// </summary>
		[Export(typeof(GarsalinSDK.MVVM.Windows.ShowMessageBox))]
		private static MessageBoxResult ShowMessageBox(string message, string title = null, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Asterisk, MessageBoxResult defaultResult = MessageBoxResult.OK)
		{
			if (IsReady)
			{
				return IoC.Get<IWindowManagerEx>().ShowMessageBox(null, message, title, buttons, image, defaultResult);
			}
			Window window = Application.Current?.MainWindow;
			if (window != null)
			{
				return MessageBox.Show(window, message, title, buttons, image, defaultResult, GetMessageBoxOptions(CultureInfo.CurrentCulture, MessageBoxOptions.None));
			}
			return MessageBox.Show(message, title, buttons, image, defaultResult, GetMessageBoxOptions(CultureInfo.CurrentCulture));
		}

		/// <summary>
		/// Resolves the window manager without checking IsReady, so it is only usable after
		/// AfterConfigure.
		/// </summary>
		[Export(typeof(ShowTemplateRecentBox))]
		private static TemplateRecentBoxReturn ShowTemplateRecentBox(TemplateRecentBoxTab tab = TemplateRecentBoxTab.Recents)
		{
			return IoC.Get<IArmoniaWindowManager>().ShowTemplateRecentBox(tab);
		}

		/// <summary>
		/// When not ready, a missing message is replaced by the exception's log message for the
		/// given title, and a null title becomes an empty caption. The box uses the error (Hand)
		/// icon with a single OK button.
		/// </summary>
		[Export(typeof(ShowExceptionBox))]
		private static void ShowExceptionBox(Exception ex, string title = null, string message = null)
		{
			if (IsReady)
			{
				IoC.Get<IWindowManagerEx>().ShowExceptionBox(ex, title, message);
				return;
			}
			Window window = Application.Current?.MainWindow;
			string messageBoxText = message ?? ex.GetLogMessage(title);
			string caption = title ?? string.Empty;
			if (window != null)
			{
				MessageBox.Show(window, messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, GetMessageBoxOptions(CultureInfo.CurrentCulture));
			}
			else
			{
				MessageBox.Show(messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, GetMessageBoxOptions(CultureInfo.CurrentCulture));
			}
		}

		/// <summary>
		/// Like the other IoC-only exports here, this one has no fallback before the bootstrapper
		/// is ready.
		/// </summary>
		[Export(typeof(ShowAcceptNewLicenseBox))]
		private static AcceptLicenseBoxReturn ShowAcceptNewLicenseBox()
		{
			return IoC.Get<IArmoniaWindowManager>().ShowAcceptNewLicenseBox();
		}

		[Export(typeof(ShowAdvancedMessageBox))]
		private static AdvancedMessageBoxResult ShowAdvancedMessageBox(string message, string title = null, AdvancedMessageBoxButton buttons = AdvancedMessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Asterisk, AdvancedMessageBoxResult defaultResult = AdvancedMessageBoxResult.OK)
		{
			return IoC.Get<IWindowManagerEx>().ShowAdvancedMessageBox(null, message, title, buttons, image, defaultResult);
		}

		[Export(typeof(ShowAutoUpdateMessageBox))]
		private static AutoUpdateMessageBoxResult ShowAutoUpdateMessageBox(IEnumerable<IVersionDetails> versions)
		{
			return IoC.Get<IArmoniaWindowManager>().ShowAutoUpdateMessageBox(versions);
		}

		[Export(typeof(ShowDesynchWindow))]
		private static void ShowDesynchWindow(object item, string title = null)
		{
			IoC.Get<IArmoniaWindowManager>().ShowDesynchWindow(null, item, title);
		}

		/// <summary>
		/// Base-class overrides below do all of the setup, so the constructor has nothing to
		/// initialise.
		/// </summary>
		public Bootstrapper()
		{
		}

		/// <summary>
		/// Adds right-to-left reading and right alignment for RTL cultures. For example, ar-SA
		/// gives RtlReading | RightAlign | options, while en-US gives just options, because None is
		/// zero.
		/// </summary>
		private static MessageBoxOptions GetMessageBoxOptions(CultureInfo culture, MessageBoxOptions options = MessageBoxOptions.None)
		{
			if (culture.TextInfo.IsRightToLeft)
			{
				return MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign | options;
			}
			return MessageBoxOptions.None | options;
		}

		/// <summary>
		/// Setting Handled first stops the WPF dispatcher from treating the exception as fatal on
		/// its own. Reporting and an exit code that allows a restart then happen once, guarded by
		/// the shared flag. The title embeds the sender through the localized format string.
		/// </summary>
		private static void OnDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
		{
			e.Handled = true;
			if (!m_unhandledDispatcherExceptionSignaled)
			{
				m_unhandledDispatcherExceptionSignaled = true;
				ReportException(e.Exception, string.Format(LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.UnhandledDispatcherExceptionFormat), sender));
				Shutdown((int)ApplicationExitCodes.UnhandledDispatcherException, canRestartApp: true);
			}
		}

		/// <summary>
		/// Same steps for the Avalonia UI-thread dispatcher. It uses the same flag, so one failure
		/// seen by both dispatchers is reported only once.
		/// </summary>
		private static void OnAvaloniaDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			e.Handled = true;
			if (!m_unhandledDispatcherExceptionSignaled)
			{
				m_unhandledDispatcherExceptionSignaled = true;
				ReportException(e.Exception, string.Format(LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.UnhandledDispatcherExceptionFormat), sender));
				Shutdown((int)ApplicationExitCodes.UnhandledDispatcherException, canRestartApp: true);
			}
		}

		/// <summary>
		/// This event has no Handled flag and no once-only guard, so every call reports and
		/// requests shutdown. A thrown object that is not an Exception is wrapped in an
		/// InvalidOperationException, so ReportException always receives an Exception.
		/// </summary>
		private static void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			ReportException(e.ExceptionObject as Exception ?? new InvalidOperationException($"Unable to identify the {(e.IsTerminating ? "terminating" : string.Empty)}exception"), string.Format(LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.UnhandledAppDomainExceptionFormat), sender));
			Shutdown((int)ApplicationExitCodes.UnhandledAppDomainException, canRestartApp: true);
		}

		/// <summary>
		/// Skips exceptions already handled by another subscriber. Otherwise it claims the
		/// exception, reports it and shuts down.
		/// </summary>
		private static void OnDragDropManagerUnhandledException(object sender, UnhandledDragDropExceptionEventArgs e)
		{
			if (!e.Handled)
			{
				e.Handled = true;
				ReportException(e.Exception, string.Format(LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.UnhandledDragDropExceptionFormat), sender));
				Shutdown((int)ApplicationExitCodes.UnhandledDragDropException, canRestartApp: true);
			}
		}

		/// <summary>
		/// The audio system can raise this off the UI thread. The handling is queued onto the UI
		/// thread because reporting shows a box and Shutdown is requested from there.
		/// </summary>
		private static void OnOperationExecuteUnhandledException(object sender, EntityUnhandledExceptionEventArgs args)
		{
			Execute.OnUIThread(delegate
			{
				args.Handled = true;
				ReportException(args.Exception, string.Format(LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.UnhandledOperationExceptionFormat), sender));
				Shutdown((int)ApplicationExitCodes.UnhandledOperationException, canRestartApp: true);
			});
		}

		/// <summary>
		/// The type argument is not used. Any localized binding on Message is removed first, so the
		/// plain text written next is not replaced by the localized one. The message is passed
		/// through string.Format: for example, "Saved {0}" with the argument "a.prj" shows "Saved
		/// a.prj", and unmatched braces throw.
		/// </summary>
		[Export(typeof(ShowStatusMessage))]
		private static void ShowStatusMessage(LogMessageType type, string message, params object[] args)
		{
			MessageStatus.ViewModel viewModel = IoC.Get<MessageStatus.ViewModel>();
			if (viewModel.IsLocalized<MessageStatus.ViewModel, string>(x => x.Message))
			{
				viewModel.UnsetLocalized<MessageStatus.ViewModel, string>(x => x.Message);
			}
			viewModel.Message = string.Format(message, args);
		}

		/// <summary>
		/// Sets visibility first, then binds Message to the localized key, so the text follows
		/// culture changes instead of being a fixed string.
		/// </summary>
		[Export(typeof(ShowDesyncBehavior))]
		private static void ShowDesyncBehavior(bool show, LocalizationSource source, string key, params object[] args)
		{
			DesynchAction.ViewModel viewModel = IoC.Get<DesynchAction.ViewModel>();
			viewModel.ShowMessage = show;
			viewModel.SetLocalized((DesynchAction.ViewModel x) => x.Message, source, key, null, args);
		}

		/// <summary>
		/// The type argument is not used. Unlike ShowStatusMessage, this binds Message to a
		/// localization key and its arguments rather than writing a fixed string.
		/// </summary>
		[Export(typeof(ShowLocalizedStatusMessage))]
		private static void ShowLocalizedStatusMessage(LogMessageType type, LocalizationSource source, string key, params object[] args)
		{
			IoC.Get<MessageStatus.ViewModel>().SetLocalized((MessageStatus.ViewModel x) => x.Message, source, key, null, args);
		}

		[Export(typeof(ShowCurrentWindowTools))]
		private static void ShowCurrentWindowTools(object viewModel)
		{
			IoC.Get<CurrentWindowToolsStatus.ViewModel>().CurrentWindowToolsViewModel = viewModel;
		}

		/// <summary>
		/// The message binding is set before the progress values, which are copied as given with no
		/// range check on the percentage.
		/// </summary>
		[Export(typeof(ShowLocalizedDownloadStatusMessage))]
		private static void ShowLocalizedDownloadStatusMessage(bool downloadInProgress, bool downloadIsIndeterminate, int downloadPercentage, LocalizationSource source, string key, params object[] args)
		{
			DownloadStatus.ViewModel viewModel = IoC.Get<DownloadStatus.ViewModel>();
			viewModel.SetLocalized((DownloadStatus.ViewModel x) => x.DownloadMessage, source, key, null, args);
			viewModel.DownloadInProgress = downloadInProgress;
			viewModel.DownloadPercentage = downloadPercentage;
			viewModel.DownloadIsIndeterminate = downloadIsIndeterminate;
		}

		/// <summary>
		/// The percentage is truncated toward zero when cast to int. For example, 42.9 becomes 42
		/// and -0.5 becomes 0.
		/// </summary>
		[Export(typeof(ShowLocalizedSaveStatusMessage))]
		private static void ShowLocalizedSaveStatusMessage(bool saveInProgress, bool saveIsIndeterminate, double savePercentage, LocalizationSource source, string key, params object[] args)
		{
			SaveStatus.ViewModel viewModel = IoC.Get<SaveStatus.ViewModel>();
			viewModel.SetLocalized((SaveStatus.ViewModel x) => x.SaveMessage, source, key, null, args);
			viewModel.SaveInProgress = saveInProgress;
			viewModel.SavePercentage = (int)savePercentage;
			viewModel.SaveIsIndeterminate = saveIsIndeterminate;
		}

		/// <summary>
		/// Adds the views assembly to the assemblies Caliburn scans, so views defined there can be
		/// located for their view models.
		/// </summary>
		protected override IEnumerable<Assembly> GetAssembliesForAssemblySource()
		{
			return base.GetAssembliesForAssemblySource().Append(typeof(TextKeysArmoniaViews).Assembly);
		}

		/// <summary>
		/// The settings file is AppDataDirectory/&lt;Name&gt;.config. The first attempt does not
		/// create new settings. If reading fails, the error is logged and a second manager is built
		/// that may create default settings. On Windows, a first run then tries to copy values from
		/// the newest old per-version user.config.
		/// </summary>
		protected override void InitializeRuntime()
		{
			string settingsFilePath = Path.Combine(base.AppInfo.AppDataDirectory, $"{base.AppInfo.Name}.config");
			XmlSettingsManagerSerializer serializer = new XmlSettingsManagerSerializer();
			try
			{
				m_settings = new SettingsManager<ArmoniaSettings>(settingsFilePath, serializer, tryCreateNewSettingsIfNecessary: false);
			}
			catch (Exception exception)
			{
				exception.LogAsError("Exception while reading existing config file, fallback to default settings");
				m_settings = new SettingsManager<ArmoniaSettings>(settingsFilePath, serializer, tryCreateNewSettingsIfNecessary: true);
			}
			if (OperatingSystem.IsWindows() && m_settings.Data.IsFirstRun)
			{
				try
				{
					// Looks under LocalApplicationData for folders matching Armonia_Url_*, then at
					// each of their subfolders. A subfolder is kept only if it has a user.config
					// and its own name parses as a Version. Folders named like "latest", or
					// without that file, are skipped.
					List<(Version version, FileInfo userConfig)> oldUserConfigs = GarsalinSDK.IO.Directory.EnumerateDirectories(Path.Combine(EnvironmentInfo.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Garsalin"), "Armonia_Url_*").SelectMany((string x) => GarsalinSDK.IO.Directory.EnumerateDirectories(x))
						.SelectWhere<string, (Version version, FileInfo userConfig)>(delegate(string dir, out (Version version, FileInfo userConfig) res)
						{
							FileInfo userConfigFile = GarsalinSDK.IO.Directory.GetFileInfos(dir, "user.config").FirstOrDefault();
							if (userConfigFile == null || !Version.TryParse(userConfigFile.Directory?.Name, out var folderVersion))
							{
								res = (version: null, userConfig: null);
								return false;
							}
							res = (version: folderVersion, userConfig: userConfigFile);
							return true;
						}).ToList();
					if (oldUserConfigs.Count > 0)
					{
						(Version, FileInfo) newestUserConfig = oldUserConfigs.MaxBy(((Version version, FileInfo userConfig) x) => x.version);
						LogManager.WriteTrace($"Restoring old settings from version {newestUserConfig.Item1} with file '{newestUserConfig.Item2.FullName}'");
						// Builds a map from setting name to value, from
						// userSettings/Armonia.Properties.Settings/setting. If any of those
						// elements is missing, the map is null and nothing is copied. A duplicate
						// name makes ToDictionary throw before any value is copied, and the catch
						// below logs it.
						Dictionary<string, string> oldSettings = XDocument.Load(newestUserConfig.Item2.FullName).Root?.Element("userSettings")?.Element("Armonia.Properties.Settings")?.Elements("setting").ToDictionary((XElement s) => (string)s.Attribute("name"), (XElement s) => (string)s.Element("value"));
						if (oldSettings != null)
						{
							// String settings are copied as stored, with no check on their
							// content.
							if (oldSettings.TryGetValue("ActiveNetworkInterfaces", out var value))
							{
								m_settings.Data.ActiveNetworkInterfaces = value;
							}
							if (oldSettings.TryGetValue("KnownAddresses", out value))
							{
								m_settings.Data.KnownAddresses = value;
							}
							if (oldSettings.TryGetValue("DanteNetworksIds", out value))
							{
								m_settings.Data.DanteNetworksIds = value;
							}
							// Numeric settings are copied only when they parse. An unparsable
							// value leaves the current setting unchanged. int.TryParse here uses
							// the current culture.
							if (oldSettings.TryGetValue("AutoSaveDelay", out value) && int.TryParse(value, out var intValue))
							{
								m_settings.Data.AutoSaveDelay = intValue;
							}
							if (oldSettings.TryGetValue("AutoSaveMaxFiles", out value) && int.TryParse(value, out intValue))
							{
								m_settings.Data.AutoSaveMaxFiles = intValue;
							}
							if (oldSettings.TryGetValue("Culture", out value))
							{
								m_settings.Data.Culture = value;
							}
							if (oldSettings.TryGetValue("CurrentMeasureSystem", out value))
							{
								m_settings.Data.CurrentMeasureSystem = value;
							}
							if (oldSettings.TryGetValue("FFMpegBinaryPath", out value))
							{
								m_settings.Data.FFMpegBinaryPath = value;
							}
							if (oldSettings.TryGetValue("GlobalLogFilter", out value) && int.TryParse(value, out intValue))
							{
								m_settings.Data.GlobalLogFilter = intValue;
							}
							if (oldSettings.TryGetValue("LoggingMeasurementActivation", out value) && bool.TryParse(value, out var boolValue))
							{
								m_settings.Data.LoggingMeasurementActivation = boolValue;
							}
							if (oldSettings.TryGetValue("MeasuresSamplingTime", out value) && int.TryParse(value, out intValue))
							{
								m_settings.Data.MeasuresSamplingTime = intValue;
							}
							// Doubles are parsed with the invariant culture, so "0.5" reads as 0.5
							// even when the user's culture uses a comma as the decimal separator.
							if (oldSettings.TryGetValue("SpeakerMateCarrierVoltage", out value) && double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var doubleValue))
							{
								m_settings.Data.SpeakerMateCarrierVoltage = doubleValue;
							}
							if (oldSettings.TryGetValue("SpeakerMateMinMeasuredVoltage", out value) && double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out doubleValue))
							{
								m_settings.Data.SpeakerMateMinMeasuredVoltage = doubleValue;
							}
							if (oldSettings.TryGetValue("SpeakerMateRefreshInterval", out value) && int.TryParse(value, out intValue))
							{
								m_settings.Data.SpeakerMateRefreshInterval = intValue;
							}
							if (oldSettings.TryGetValue("SpeakerMateRefreshMode", out value) && int.TryParse(value, out intValue))
							{
								m_settings.Data.SpeakerMateRefreshMode = intValue;
							}
						}
					}
				}
				catch (Exception exception)
				{
					// A migration failure is only logged. Startup continues with whatever values
					// were already copied, plus the defaults.
					exception.LogAsError("Exception while migrating old settings");
				}
			}
			// The base runtime setup runs only after m_settings exists, so later overrides that
			// pass it on receive a non-null manager.
			base.InitializeRuntime();
			ContextMenuService.InitializeWithViewModelBinder();
		}

		/// <summary>
		/// Hooks a one-shot handler to the shell's first attached view. It applies the saved window
		/// placement and per-platform chrome, and writes the placement back to settings when the
		/// window closes.
		/// </summary>
		protected override void PrepareRootModel(IShell rootModel)
		{
			void OnViewAttached(object s, ViewAttachedEventArgs e)
			{
				((IViewAware)s).ViewAttached -= OnViewAttached;
				if (e.View is Window viewWindow)
				{
					Application.Current.MainWindow = viewWindow;
				}
				FrameworkElement viewElement = e.View as FrameworkElement;
				// The attached view must be a FrameworkElement inside a Window, because First
				// throws when no window is found.
				Window window = viewElement.FindUp<Window>(null).First();
				// Resets placement that lies too far right or down. For example, on a 1920x1080
				// virtual screen, a saved location of (1950, 100) exceeds maxLeft 1900 and becomes
				// (0, 0). Negative coordinates are not checked.
				double maxTop = SystemParameters.VirtualScreenHeight - 40.0;
				double maxLeft = SystemParameters.VirtualScreenWidth - 20.0;
				Point windowLocation = m_settings.Data.WindowMainLocation;
				if (windowLocation.X > maxLeft || windowLocation.Y > maxTop)
				{
					windowLocation = new Point(0.0, 0.0);
				}
				// Applies the saved state, the possibly reset location, and the saved size to the
				// WPF window before it loads.
				window.ApplyScreenSettings(new WindowScreenSettings(m_settings.Data.WindowMainState, windowLocation, m_settings.Data.WindowMainSize));
				EventHandler<Avalonia.AvaloniaPropertyChangedEventArgs> avaloniaPropertyChanged = null;
				Avalonia.Controls.Window avaloniaWindowRef = null;
				// The Avalonia window behind the WPF one is looked up on Loaded. The reference is
				// kept so the close handler can detach the property-changed handler from it.
				RoutedEventHandler loaded = delegate
				{
					Avalonia.Controls.Window avaloniaWindow = window.GetAvaloniaWindowForWindow();
					if (avaloniaWindow != null)
					{
						avaloniaWindowRef = avaloniaWindow;
						avaloniaWindow.ExtendClientAreaToDecorationsHint = true;
						avaloniaWindow.ExtendClientAreaTitleBarHeightHint = -1.0;
						// On macOS, the system chrome is kept and the control background and menu
						// placement are adjusted. They are adjusted again whenever WindowState
						// changes, such as entering full screen.
						if (OperatingSystem.IsMacOS())
						{
							avaloniaWindow.ExtendClientAreaChromeHints = ExtendClientAreaChromeHints.SystemChrome;
							if (window.FindName("MacOsWindowControlBg") is FrameworkElement macOsControlBg)
							{
								// The menu's original placement is captured once. Every later
								// adjustment is computed from this value, so offsets are not added
								// twice.
								Rect menuPlacement = (window.FindName("MenuBtn") as FrameworkElement)?.ContextMenu?.PlacementRectangle ?? Rect.Empty;
								SetControlVisibilityAndPlacement(avaloniaWindow, window, macOsControlBg, menuPlacement);
								avaloniaPropertyChanged = delegate(object _, Avalonia.AvaloniaPropertyChangedEventArgs e)
								{
									if (e.Property == Avalonia.Controls.Window.WindowStateProperty)
									{
										SetControlVisibilityAndPlacement(avaloniaWindow, window, macOsControlBg, menuPlacement);
									}
								};
								avaloniaWindow.PropertyChanged += avaloniaPropertyChanged;
							}
						}
						else if (OperatingSystem.IsLinux())
						{
							avaloniaWindow.ExtendClientAreaChromeHints = ExtendClientAreaChromeHints.SystemChrome;
							avaloniaWindow.SystemDecorations = Avalonia.Controls.SystemDecorations.BorderOnly;
							avaloniaWindow.Width = m_settings.Data.WindowMainSize.Width;
							avaloniaWindow.Height = m_settings.Data.WindowMainSize.Height;
						}
						else
						{
							// On other platforms there is no chrome. The root child's margin
							// tracks the off-screen margin while maximized and is recomputed when
							// OffScreenMarginProperty changes.
							avaloniaWindow.ExtendClientAreaChromeHints = ExtendClientAreaChromeHints.NoChrome;
							SetMarginForMaximized(avaloniaWindow, window.FindChildren<FrameworkElement>().First());
							avaloniaWindow.Width = m_settings.Data.WindowMainSize.Width;
							avaloniaWindow.Height = m_settings.Data.WindowMainSize.Height;
							avaloniaPropertyChanged = delegate(object _, Avalonia.AvaloniaPropertyChangedEventArgs e)
							{
								if (e.Property == Avalonia.Controls.Window.OffScreenMarginProperty)
								{
									SetMarginForMaximized(avaloniaWindow, window.FindChildren<FrameworkElement>().First());
								}
							};
							avaloniaWindow.PropertyChanged += avaloniaPropertyChanged;
						}
						// Positions the window at the possibly reset location. The cast to int
						// truncates fractional coordinates.
						avaloniaWindow.Position = new Avalonia.PixelPoint((int)windowLocation.X, (int)windowLocation.Y);
					}
				};
				window.Loaded += loaded;
				EventHandler stateChanged = null;
				// On Windows, the WPF StateChanged event also recomputes the maximized margin,
				// because the Avalonia property change alone may not follow every WPF state
				// change.
				if (OperatingSystem.IsWindows())
				{
					stateChanged = delegate
					{
						Avalonia.Controls.Window avaloniaWindow = window.GetAvaloniaWindowForWindow();
						if (avaloniaWindow != null)
						{
							SetMarginForMaximized(avaloniaWindow, window.FindChildren<FrameworkElement>().First());
						}
					};
					window.StateChanged += stateChanged;
				}
				EventHandler closed = null;
				// Unhooks every handler attached above, so the window no longer holds these
				// closures after closing. It then copies the final state, location and size into
				// the settings data.
				closed = delegate(object sender, EventArgs args)
				{
					Window closedWindow = (Window)sender;
					closedWindow.Closed -= closed;
					closedWindow.Loaded -= loaded;
					if (stateChanged != null)
					{
						closedWindow.StateChanged -= stateChanged;
					}
					if (avaloniaWindowRef != null && avaloniaPropertyChanged != null)
					{
						avaloniaWindowRef.PropertyChanged -= avaloniaPropertyChanged;
					}
					WindowScreenSettings screenSettings = closedWindow.GetScreenSettings();
					m_settings.Data.WindowMainState = screenSettings.State;
					m_settings.Data.WindowMainLocation = screenSettings.Location;
					m_settings.Data.WindowMainSize = screenSettings.Size;
				};
				window.Closed += closed;
				// While maximized, the margin equals the window's off-screen margin, so content is
				// not hidden under it. For example, 8 on every side gives Thickness(8, 8, 8, 8).
				// In any other state the margin is zero.
				static void SetMarginForMaximized(Avalonia.Controls.Window avalWindow, FrameworkElement control)
				{
					control.Margin = ((avalWindow.WindowState == Avalonia.Controls.WindowState.Maximized) ? new Thickness(avalWindow.OffScreenMargin.Left, avalWindow.OffScreenMargin.Top, avalWindow.OffScreenMargin.Right, avalWindow.OffScreenMargin.Bottom) : new Thickness(0.0));
				}
				// Hides the element in full screen and shows it otherwise. When not in full
				// screen, the menu is shifted left by the element's width. For example, a
				// placement at X 10 with a width of 70 becomes X -60, and in full screen it stays
				// at X 10.
				static void SetControlVisibilityAndPlacement(Avalonia.Controls.Window avalWindow, Window wpfWindow, FrameworkElement element, Rect menuPlacement)
				{
					bool notFullScreen = avalWindow.WindowState != Avalonia.Controls.WindowState.FullScreen;
					element.Visibility = ((!notFullScreen) ? Visibility.Collapsed : Visibility.Visible);
					if (!menuPlacement.IsEmpty && ((wpfWindow.FindName("MenuBtn") as FrameworkElement)?.ContextMenu is { } contextMenu))
					{
						double menuOffset = (notFullScreen ? element.Width : 0.0);
						contextMenu.PlacementRectangle = new Rect(menuPlacement.X - menuOffset, menuPlacement.Y, menuPlacement.Width, menuPlacement.Height);
					}
				}
			}
			// The base setup runs before the handler is attached, so the handler is in place
			// before the view is attached.
			base.PrepareRootModel(rootModel);
			((IViewAware)rootModel).ViewAttached += OnViewAttached;
		}

		/// <summary>
		/// Arguments from a second launch are forwarded only after the host has started. The first
		/// argument is treated as a file path to open, and a null or empty argument is ignored.
		/// </summary>
		protected override void OnStartupNextInstance(object sender, StartupNextInstanceEventArgs e)
		{
			base.OnStartupNextInstance(sender, e);
			Host host = base.Host;
			if (host != null && host.Started)
			{
				string filePath = e.Args?.FirstOrDefault();
				if (!string.IsNullOrEmpty(filePath))
				{
					OpenOnStartupManager.TryOpenFile(filePath, true);
				}
			}
		}

		protected override IApplicationInfo InitializeAppInfo()
		{
			return new ArmoniaAppInfo();
		}

		/// <summary>
		/// Depends on m_settings, so it must run after InitializeRuntime.
		/// </summary>
		protected override Host InitializeHost()
		{
			return new Host(FileTypeManager.Default, base.AppInfo, m_settings);
		}

		/// <summary>
		/// The cast in ConfigureServiceProviderBatch expects LogManager.WriterManager to be of the
		/// type created here.
		/// </summary>
		protected override ILogWriterManager InitializeLogWriterManager()
		{
			return new ArmoniaLogWriterManager(base.AppInfo.AppDataDirectory, m_settings);
		}

		/// <summary>
		/// The exception handlers are attached before base configuration, so failures during
		/// configuration and host setup are already reported and lead to shutdown.
		/// </summary>
		protected override void BeforeConfigure()
		{
			AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;
			Application.Current.DispatcherUnhandledException += OnDispatcherUnhandledException;
			Dispatcher.UIThread.UnhandledException += OnAvaloniaDispatcherUnhandledException;
			DragDropManager.UnhandledException += OnDragDropManagerUnhandledException;
			TextBoxDropHandler.Install();
			base.BeforeConfigure();
		}

		/// <summary>
		/// The aggregator, login manager and culture host are created before base host init. The
		/// export batch and AfterConfigure use them later.
		/// </summary>
		protected override void BeforeHostInit()
		{
			GoogleMapsApiClient.Instance.SetApiKey("YOUR_GOOGLE_MAPS_API_KEY");
			SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
			m_eventAggregator = new EventAggregator();
			m_loginManager = new ArmoniaLoginManager(base.AppInfo);
			m_cultureHost = new CultureHost(m_settings, base.AppInfo);
			base.BeforeHostInit();
		}

		/// <summary>
		/// Auto-test mode needs "--autotest" followed by a path to an existing file. For example,
		/// [exe, --autotest, run.xml] finds index 1, checks that index 2 is within the three
		/// arguments and that the file exists, then creates the tester. A trailing flag or a
		/// missing file is ignored silently. The match is case-sensitive.
		/// </summary>
		protected override void AfterHostInit()
		{
			string[] commandLineArgs = Environment.GetCommandLineArgs();
			int autoTestArgIndex = commandLineArgs.IndexOf(delegate(string elem)
			{
				return elem.Equals("--autotest");
			});
			if (autoTestArgIndex >= 0 && autoTestArgIndex + 1 < commandLineArgs.Length && File.Exists(commandLineArgs[autoTestArgIndex + 1]))
			{
				m_autoTester = new AutoTester(commandLineArgs[autoTestArgIndex + 1]);
				m_autoTester.SetHost(base.Host);
			}
			base.AfterHostInit();
		}

		/// <summary>
		/// The dispatcher culture sync is queued on the UI thread. m_bootstrapper is assigned
		/// before base.AfterConfigure, so IsReady is already true for code that runs during the
		/// base call.
		/// </summary>
		protected override void AfterConfigure()
		{
			Execute.OnUIThread(delegate
			{
				System.Windows.Threading.Dispatcher.CurrentDispatcher.SyncWithCultureHost(m_cultureHost);
			});
			m_bootstrapper = this;
			base.AfterConfigure();
		}

		/// <summary>
		/// The single Host instance is exported under many interfaces, so all of them resolve to
		/// the same object. IAutoTestLogger is exported only when AfterHostInit has already created
		/// the tester.
		/// </summary>
		protected override void ConfigureServiceProviderBatch(CompositionBatch batch)
		{
			base.ConfigureServiceProviderBatch(batch);
			AttributedModelServices.AddExportedValue<ICultureHost>(batch, m_cultureHost);
			AttributedModelServices.AddExportedValue<IHostUserInfo>(batch, base.Host);
			AttributedModelServices.AddExportedValue<IAudioPluginHost>(batch, base.Host);
			AttributedModelServices.AddExportedValue<IPluginHost>(batch, base.Host);
			AttributedModelServices.AddExportedValue<ISupportDataMining>(batch, base.Host);
			AttributedModelServices.AddExportedValue<INetworkSettingsHost>(batch, base.Host);
			AttributedModelServices.AddExportedValue<IEntityModelPluginHost>(batch, base.Host);
			AttributedModelServices.AddExportedValue<IProvideCurvesAnalyzersManager>(batch, base.Host);
			AttributedModelServices.AddExportedValue<IFileTypeManager>(batch, FileTypeManager.Default);
			// The cast throws if LogManager.WriterManager is not the ArmoniaLogWriterManager
			// created in InitializeLogWriterManager.
			AttributedModelServices.AddExportedValue<IMeasurementsOptionsProvider>(batch, (ArmoniaLogWriterManager)LogManager.WriterManager);
			AttributedModelServices.AddExportedValue<IProvideCustomCurves>(batch, base.Host);
			AttributedModelServices.AddExportedValue<IProvidePresetsDirectory>(batch, base.Host);
			AttributedModelServices.AddExportedValue<IExceptionHandler>(batch, base.Host);
			AttributedModelServices.AddExportedValue<IEntitySystemProvider>(batch, base.Host);
			AttributedModelServices.AddExportedValue<IEntitySystemProvider<AudioSystem>>(batch, base.Host);
			AttributedModelServices.AddExportedValue<ILoginManager>(batch, m_loginManager);
			AttributedModelServices.AddExportedValue<IOemLoginManager>(batch, m_loginManager);
			AttributedModelServices.AddExportedValue<ITrackedEventHandler>(batch, base.Host);
			AttributedModelServices.AddExportedValue<IArmoniaHostApplication>(batch, base.Host);
			AttributedModelServices.AddExportedValue<IAutoSaveHost>(batch, base.Host);
			AttributedModelServices.AddExportedValue<IProvideSessionId>(batch, base.Host);
			AttributedModelServices.AddExportedValue<IEventManager>(batch, GarsalinSDK.Events.Manager.EventManager.Istance);
			AttributedModelServices.AddExportedValue<IEventNotificationManager>(batch, EventNotificationManager.Instance);
			AttributedModelServices.AddExportedValue<IRecentFileManager>(batch, RecentFileManager.Istance);
			// The host is set on the shared manager before it is exported, so anything resolving
			// ISollaZaManager gets it with its host already set.
			SollaZaManager sollaZaManager = SollaZaManager.Istance;
			sollaZaManager.SetHostApplication(base.Host);
			AttributedModelServices.AddExportedValue<ISollaZaManager>(batch, sollaZaManager);
			AttributedModelServices.AddExportedValue<IHandleDesynchWindow>(batch, base.Host);
			AttributedModelServices.AddExportedValue<IDesynchHandler>(batch, base.Host);
			AttributedModelServices.AddExportedValue<IProvideSpeakerMateSettings>(batch, base.Host);
			if (m_autoTester != null)
			{
				AttributedModelServices.AddExportedValue<IAutoTestLogger>(batch, AutoTestLogger.GetInstance());
			}
			AttributedModelServices.AddExportedValue<IEventAggregator>(batch, m_eventAggregator);
		}

		/// <summary>
		/// Registers singletons in the IoC-dependent batch, which the base bootstrapper composes
		/// separately from the batch above.
		/// </summary>
		protected override void ConfigureIoCDependantServiceProviderBatch(CompositionBatch batch)
		{
			base.ConfigureIoCDependantServiceProviderBatch(batch);
			AttributedModelServices.AddExportedValue<ILoggedUserProvider>(batch, ArmoniaLoggedUserProvider.Instance);
			AttributedModelServices.AddExportedValue<IProvideSystemMode>(batch, SystemModeManager.Instance);
			AttributedModelServices.AddExportedValue<IProvideProjectMode>(batch, SystemModeManager.Instance);
			AttributedModelServices.AddExportedValue<IDeployManager>(batch, InstallationSystemManager.Instance);
			AttributedModelServices.AddExportedValue<IOnlineOfflineProvider>(batch, CloudProjectsManager.Istance);
			AttributedModelServices.AddExportedValue<IProvideProjectCollaborators>(batch, CloudProjectsManager.Istance);
		}

		/// <summary>
		/// These two services are read from the host's current AudioSystem at each request instead
		/// of being registered, so every lookup returns the instances of the audio system in use at
		/// that moment. The key is ignored for them.
		/// </summary>
		protected override object GetInstance(Type service, string key)
		{
			if (typeof(IModificationManager) == service)
			{
				return base.Host.AudioSystem.ModificationManager;
			}
			if (typeof(CommunicationManager) == service)
			{
				return base.Host.AudioSystem.CommunicationManager;
			}
			return base.GetInstance(service, key);
		}

		/// <summary>
		/// Subscribes after base startup, so Host.AudioSystem must exist by then. Failures in audio
		/// operations are then reported and lead to shutdown.
		/// </summary>
		protected override void OnStartingUp(object sender, StartupEventArgs e)
		{
			base.OnStartingUp(sender, e);
			base.Host.AudioSystem.OperationExecuteUnhandledException += OnOperationExecuteUnhandledException;
		}
	}
}
