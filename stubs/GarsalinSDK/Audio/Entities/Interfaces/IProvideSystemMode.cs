// Stand-in for the vendor SDK's provider of the system working mode.
using System;
using System.Threading.Tasks;
using GarsalinSDK.Audio.Entities.Enums;
using GarsalinSDK.Events;

namespace GarsalinSDK.Audio.Entities.Interfaces
{
    /// <summary>Holds the working mode of the system and changes it.</summary>
    public interface IProvideSystemMode
    {
        SystemMode SystemMode { get; }
        event EventHandler<EventArgsWrapper<SystemMode>> SystemModeChanged;
        bool SyncOnStartup { get; set; }
        bool CanGoDeployed(bool showMessageBox);
        Task<bool> TrySetSystemMode(SystemMode mode);
        SystemMode? WhatIsChangingTo();
    }
}
