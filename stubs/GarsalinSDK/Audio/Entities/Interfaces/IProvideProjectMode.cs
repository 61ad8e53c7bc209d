// Stand-in for the vendor SDK's provider of the project mode.
using System;
using GarsalinSDK.Audio.Entities.Enums;
using GarsalinSDK.Events;

namespace GarsalinSDK.Audio.Entities.Interfaces
{
    /// <summary>Holds the kind of the open project.</summary>
    public interface IProvideProjectMode
    {
        ProjectMode ProjectMode { get; set; }
        event EventHandler<EventArgsWrapper<ProjectMode>> ProjectModeChanged;
    }
}
