/*
 * Routes a file path given to the application by its extension: package files are installed and
 * the outcome is shown in a message box, project and template files are loaded through the audio
 * system management service, and entity list files are imported. Paths with any other extension,
 * or with none, are ignored. For non-template projects with sync on startup enabled, a one-shot
 * handler on AudioSystemLoaded is attached before loading. When a touring project has loaded, that
 * handler switches the system to emulation. Before the chosen action runs, a confirmation may be
 * asked, and the recent/template box is closed.
 */
namespace Armonia.Model
{
    using Armonia.Common.Localization;
    using Armonia.UI.TemplateBox;
    using Armonia.UI.ViewModels.TemplateRecent;
    using Caliburn.Micro;
    using GarsalinSDK.Audio.Entities.Enums;
    using GarsalinSDK.Audio.Entities.Interfaces;
    using GarsalinSDK.Audio.Projects.Status.AudioSystem;
    using GarsalinSDK.Diagnostics.Logging;
    using LogManager = GarsalinSDK.Diagnostics.Logging.LogManager;
    using GarsalinSDK.Globalization;
    using GarsalinSDK.MVVM.Windows;
    using GarsalinSDK.PackageManager;
    using System;
    using System.IO;
    using System.Windows;
    /// <summary>
    /// Manages the way Armonia Plus react to a double click on a serialized file.
    /// </summary>
    public static class OpenOnStartupManager
    {
        /// <summary>
        /// Installs the package and reports the outcome in a single OK message box, with the path
        /// formatted into the success or failure text. Success uses the information icon, and
        /// failure uses the error icon.
        /// </summary>
        static void tryInstallPackage(string path)
        {
            var message = IoC.Get<ShowMessageBox>();
            string resourceMessage;
            string resourceMessageTitle;
            MessageBoxImage messageBoxImage;
            InstallationResult result = PackageManager.Instance.InstallPackage(path);

            if (result.Result)
            {
                resourceMessage = string.Format(LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.PackageInstallationSuccededMessage), path);
                resourceMessageTitle = LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.PackageInstallationSuccededTitle);
                messageBoxImage = MessageBoxImage.Information;

                // When the install succeeds but needs a restart, the restart notice is appended on
                // a new line below the formatted success text, so one box carries both.
                if (result.RestartRequired)
                {
                    resourceMessage += "\n" + LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.PackageInstallationSuccededRestart);
                }
            }
            else
            {
                resourceMessage = string.Format(LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.PackageInstallationFailedMessage), path);
                resourceMessageTitle = LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.PackageInstallationFailedTitle);
                messageBoxImage = MessageBoxImage.Error;
            }

            message.Invoke(resourceMessage, resourceMessageTitle, MessageBoxButton.OK, messageBoxImage, MessageBoxResult.OK);
        }

        /// <summary>
        /// Tries to open <paramref name="path"/> in Armonia+.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="askUser">if set to <c>true</c>, ask before closing the current project.</param>
        public static void TryOpenFile(string path, bool askUser)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return;
            }
            //Find out the type of file we are trying to open
            var extension = Path.GetExtension(path).ToLowerInvariant();
            // These are the default prompt texts for project and import files; the package case
            // replaces both with installation wording.
            string resourceMessage = string.Format(LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.ConfirmOpenFileFormat), path);
            string resourceMessageTitle = LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.OpenFileQuestion);
            Action openAction;
            switch (extension)
            {
                case ".apkg":
                    openAction = () => tryInstallPackage(path);
                    // Installing a package always asks for confirmation, whatever the caller
                    // passed in askUser.
                    askUser = true;
                    resourceMessage = string.Format(LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.ConfirmInstallPackageFormat), path);
                    resourceMessageTitle = LocalizationManager.GetResource<string>(TextKeysArmoniaCommon.InstallPackageQuestion);
                    break;
                case ".pawx":
                case ".paw3":
                case ".paw4":
                case ".pawtpl":
                case ".pawtpl2":
                case ".paw":
                    openAction = () => IoC.Get<GarsalinSDK.Audio.Projects.Interfaces.IAudioSystemManagementService>().LoadAudioSystemStatus(path, null);
                    // Templates never get the sync handler, and the handler is attached only when
                    // sync on startup is enabled.
                    if (extension != ".pawtpl" && extension != ".pawtpl2" && IoC.Get<IProvideSystemMode>().SyncOnStartup)
                    {
                        // Removing before adding keeps at most one subscription when this method
                        // is called several times before a load completes.
                        IoC.Get<GarsalinSDK.Audio.Projects.Interfaces.IAudioSystemManagementService>().AudioSystemLoaded -= onAudioSystemLoaded;
                        IoC.Get<GarsalinSDK.Audio.Projects.Interfaces.IAudioSystemManagementService>().AudioSystemLoaded += onAudioSystemLoaded;
                    }
                    break;
                case ".pam":
                case ".pam2":
                    openAction = () => IoC.Get<GarsalinSDK.Audio.Projects.Interfaces.IAudioSystemManagementService>()
                                                                        .ImportEntityListStatusTree(new string[] { path });
                    break;
                default:
                    // Unrecognised extensions, including an empty one, return before any prompt or
                    // load, and no handler is attached.
                    return;
            }
            //If required, we ask the user if he wants to open the file
            if (askUser && IoC.Get<ShowMessageBox>().Invoke(resourceMessage, resourceMessageTitle, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) != MessageBoxResult.Yes)
            {
                // Nothing is loaded, so the sync-on-startup handler attached above is detached.
                IoC.Get<GarsalinSDK.Audio.Projects.Interfaces.IAudioSystemManagementService>().AudioSystemLoaded -= onAudioSystemLoaded;
                return;
            }
            // The box is closed only when the registered instance is the concrete
            // TemplateRecentViewModel; any other implementation is left as it is.
            if (IoC.Get<ITemplateRecentBox>() is TemplateRecentViewModel recentBox)
            {
                recentBox.TryClose();
            }
            openAction();
        }
        /// <summary>
        /// Runs once after a project load that was started with sync on startup enabled. It
        /// switches to emulation only for touring projects, then always detaches itself so later
        /// loads are not affected.
        /// </summary>
        static private void onAudioSystemLoaded(object sender, EventArgs e)
        {
            if (IoC.Get<IProvideProjectMode>().ProjectMode == ProjectMode.Touring)
            {
                LogManager.WriteInformation("The user double clicked a touring project and sync on startup is enabled so" +
                    " we set the system to emulation");
                IoC.Get<IProvideSystemMode>().TrySetSystemMode(SystemMode.Emulation);
            }

            IoC.Get<GarsalinSDK.Audio.Projects.Interfaces.IAudioSystemManagementService>().AudioSystemLoaded -= onAudioSystemLoaded;
        }
    }
}
