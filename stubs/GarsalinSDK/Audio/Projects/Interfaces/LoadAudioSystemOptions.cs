// Stand-in for the vendor SDK's options of a project load.
using System;

namespace GarsalinSDK.Audio.Projects.Interfaces
{
    /// <summary>
    /// How a project is opened, with callbacks for its stages.
    /// </summary>
    public class LoadAudioSystemOptions
    {
        public LoadAudioSystemOptions()
        { }

        public LoadAudioSystemOptions(LoadAudioSystemOptions options)
        {
            KeepActualSystemPath = options.KeepActualSystemPath;
            ResetActualSystem = options.ResetActualSystem;
            SkipConfirmation = options.SkipConfirmation;
            OnLoadCanceled = options.OnLoadCanceled;
            OnLoadStarted = options.OnLoadStarted;
            OnLoadCompleted = options.OnLoadCompleted;
        }

        public bool KeepActualSystemPath { get; init; }
        public bool ResetActualSystem { get; init; } = true;
        public bool SkipConfirmation { get; init; }
        public Action OnLoadCanceled { get; init; }
        public Action OnLoadStarted { get; init; }
        public Action<bool> OnLoadCompleted { get; init; }
    }
}
