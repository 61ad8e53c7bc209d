// Stand-in for the vendor SDK's installed-system manager (scenes, deployment to amplifiers and servers). Plain stand-in: nothing is ever deployed.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using GarsalinSDK.Audio.Common.InstallSys.Discovery;
using GarsalinSDK.Audio.Entities.InstallSys.Interfaces;
using GarsalinSDK.Audio.Entities.Scenes;

namespace GarsalinSDK.Audio.Entities.InstallSys
{
    /// <summary>
    /// Installed system: scenes and their deployment to the devices. Nothing is ever deployed in
    /// this stand-in.
    /// </summary>
    public class InstallationSystemManager : INotifyPropertyChanged, IDeployManager
    {
        public static InstallationSystemManager Instance { get; } = new InstallationSystemManager();

        public bool IsDeployed { get; private set; }
        public bool IsDeploying { get; private set; }
        public bool IsActiveSceneModified { get; set; }
        public IScene ActiveScene { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler DeployStarted;

        public void Init()
        { }

        public TotalConfigurationStatus GetTotalConfiguration()
        {
            return new TotalConfigurationStatus();
        }

        /// <summary>Checks that the scenes match the installed system; there are none here.</summary>
        public bool EnsureScenesCoherence()
        {
            return true;
        }

        public Task<bool> TryDeploy()
        {
            return Task.FromResult(false);
        }

        public Task<bool> TryUnDeploy(bool force)
        {
            return Task.FromResult(true);
        }

        public Task<bool> ReadDeployed(List<InstSysRemoteDevice> devices, TotalConfigurationStatus configuration)
        {
            return Task.FromResult(false);
        }

        public Task ForceUndeploy(List<InstSysRemoteDevice> devices)
        {
            return Task.CompletedTask;
        }

        public void IgnoreDeployed()
        { }
    }
}
