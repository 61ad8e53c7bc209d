/*
 * Holds the shell view model's menu handlers: can-execute checks that refuse while
 * LockUserInteraction is set, and actions that hand saving to ManagementService or open the
 * project-versions and saving-project windows.
 */
using Armonia.UI;
using Armonia.UI.ViewModels.About;
using Armonia.UI.ViewModels.Menu;
using GarsalinSDK.Audio.Common.Localization;
using GarsalinSDK.Audio.Entities.InstallSys;
using GarsalinSDK.Audio.Projects.Interfaces;
using GarsalinSDK.Audio.Windows.Interfaces;
using GarsalinSDK.Extensions;
using GarsalinSDK.Globalization;
using GarsalinSDK.Interfaces;
using GarsalinSDK.MVVM.Windows;
using GarsalinSDK.MVVM.Windows.Extensions;
using GarsalinSDK.MVVM.Windows.Interfaces;
using GarsalinSDK.MVVM.Windows.MessageBoxes;
using GarsalinSDK.Network;
using GarsalinSDK.PackageManager;
using GarsalinSDK.Security;
using GarsalinSDK.WebSDK.OAuth.Interfaces;
using GarsalinSDK.Windows.Input;
using GarsalinSDK.Windows.Threading;
using System.Windows;
using Caliburn.Micro;
using DispatcherExtensions = GarsalinSDK.Extensions.DispatcherExtensions;

namespace Armonia.Shell
{
    public partial class ViewModel
    {
        #region Methods

        /// <summary>
        /// Each check reads LockUserInteraction when it is called, so it turns true again only
        /// after the lock is cleared.
        /// </summary>
        private bool CanOpenProjectProperties()
        {
            return !LockUserInteraction;
        }

        private bool CanViewHostAndChassisViews()
        {
            return !LockUserInteraction;
        }

        private void DoSaveProject()
        {
            ManagementService.SaveAudioSystemStatusOverCurrentAsync();
        }

        private void DoSaveProjectAs()
        {
            ShowSavingProjectWindow();
        }

        private void DoSaveTemplateAs()
        {
            ManagementService.SaveAudioSystemStatusAsTemplateAsync();
        }

        private void ShowProjectVersions()
        {
            ShowProjectVersionsWindow();
        }

        /// <summary>
        /// Only this variant passes true to ShowProjectVersionsWindow; ShowProjectVersions and
        /// ShowProjectVersionsAndSave both call it with no argument.
        /// </summary>
        private void ShowProjectVersionsAndBrowse()
        {
            ShowProjectVersionsWindow(true);
        }

        private void ShowProjectVersionsAndSave()
        {
            ShowProjectVersionsWindow();
        }

        /// <summary>
        /// Passes true to ShowSavingProjectWindow, which DoSaveProjectAs calls with no argument, so
        /// the cloud save and save-as share one window.
        /// </summary>
        private void ShowSaveToCloudWindow()
        {
            ShowSavingProjectWindow(true);
        }

        /// <summary>
        /// This check and canOpenProjectProperties perform the same lock check as
        /// CanOpenProjectProperties above, but each is a separate method.
        /// </summary>
        private bool canMoveToCloud()
        {
            return !LockUserInteraction;
            
        }

        private bool canOpenProjectProperties()
        {
            return !LockUserInteraction;
        }

		#endregion
    }
}
