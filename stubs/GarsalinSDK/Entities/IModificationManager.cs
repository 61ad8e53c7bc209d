// Stand-in for the vendor SDK's modification manager contract: tracks unsaved changes of the workspace.
using System;

namespace GarsalinSDK.Entities
{
    /// <summary>Tracks unsaved changes of the workspace, for saving and for auto-saving.</summary>
    public interface IModificationManager
    {
        bool IsModified { get; }
        bool AutoSaveIsModified { get; }
        bool IsLocked { get; set; }
        void SetIsModified(bool isModified = true, bool force = false);
        void SetAutoSaveIsModified(bool isModified);
        TimeSpan GetTimeSpanFromLastAutoSaveModification();
    }
}
