using Armonia.UI;
using Armonia.UI.ViewModels.About;
using Armonia.UI.ViewModels.Menu;
using PowersoftSDK.Audio.Common.Extensions;
using PowersoftSDK.Audio.Common.Localization;
using PowersoftSDK.Audio.Entities.InstallSys;
using PowersoftSDK.Audio.Projects.Interfaces;
using PowersoftSDK.Audio.Windows.Interfaces;
using PowersoftSDK.Extensions;
using PowersoftSDK.Globalization;
using PowersoftSDK.Interfaces;
using PowersoftSDK.MVVM.Windows;
using PowersoftSDK.MVVM.Windows.Extensions;
using PowersoftSDK.MVVM.Windows.Interfaces;
using PowersoftSDK.MVVM.Windows.MessageBoxes;
using PowersoftSDK.Network;
using PowersoftSDK.PackageManager;
using PowersoftSDK.Security;
using PowersoftSDK.WebSDK.OAuth.Interfaces;
using PowersoftSDK.Windows.Input;
using PowersoftSDK.Windows.Threading;
using System.Windows;
using Caliburn.Micro;
using DispatcherExtensions = PowersoftSDK.Extensions.DispatcherExtensions;

namespace Armonia.Shell
{
    public partial class ViewModel
    {
        #region Methods

        private bool CanOpenProjectProperties()
        {
            // Project properties are unavailable while user interaction is locked.
            return !LockUserInteraction;
        }

        private bool CanViewHostAndChassisViews()
        {
            return !LockUserInteraction;
        }

        private void DoSaveProject()
        {
            // Saves over the current project path or cloud entry without asking for a new
            // location.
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

        private void ShowProjectVersionsAndBrowse()
        {
            // true opens the versions window in browse mode; the other callers open it in the
            // default mode.
            ShowProjectVersionsWindow(true);
        }

        private void ShowProjectVersionsAndSave()
        {
            ShowProjectVersionsWindow();
        }

        private void ShowSaveToCloudWindow()
        {
            // true shows the save window targeting the cloud.
            ShowSavingProjectWindow(true);
        }

        private bool canMoveToCloud()
        {
            // Moving to the cloud is blocked while user interaction is locked.
            return !LockUserInteraction;
            
        }

        private bool canOpenProjectProperties()
        {
            return !LockUserInteraction;
        }

		#endregion
    }
}
