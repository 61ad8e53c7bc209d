/*
 * Screen that closes itself once the installation system manager's IsDeploying turns false; it
 * listens to the manager's change events from initialize until a closing deactivation.
 */
namespace Armonia.UI.ViewModels.SysMode
{
    using System.ComponentModel;
    using GarsalinSDK.Audio.Entities.InstallSys;

    /// <summary>
    /// Window shown while the installation system deploys; it closes when the deploy ends.
    /// </summary>
    public class SystemRunningViewModel : ArmoniaScreen
    {
        public SystemRunningViewModel()
        {
            DisplayName = "System running";
        }

        protected override void OnInitialize()
        {
            InstallationSystemManager.Instance.PropertyChanged += onInstallationSystemChanged;
        }

        protected override void OnDeactivate(bool close)
        {
            // A deactivation that only hides the screen keeps listening, so a hidden screen still
            // closes when the deploy ends.
            if (close)
                InstallationSystemManager.Instance.PropertyChanged -= onInstallationSystemChanged;
        }

        private void onInstallationSystemChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to other properties are ignored.
            if (e.PropertyName == nameof(InstallationSystemManager.IsDeploying) && !InstallationSystemManager.Instance.IsDeploying)
                TryClose();
        }
    }
}
