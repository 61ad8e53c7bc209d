// Stand-in for the vendor SDK's modification manager: the modified flags of the workspace.
using System;

namespace GarsalinSDK.Entities
{
    /// <summary>
    /// Keeps the modified flags of the workspace. While locked, changes are ignored unless forced.
    /// Any change also marks the workspace as changed since the last auto-save.
    /// </summary>
    public class ModificationManager : IModificationManager
    {
        private DateTime m_lastAutoSaveModification = DateTime.Now;

        public bool IsModified { get; private set; }
        public bool AutoSaveIsModified { get; private set; }
        public bool IsLocked { get; set; }

        public void SetIsModified(bool isModified = true, bool force = false)
        {
            if (IsLocked && !force)
                return;
            IsModified = isModified;
            if (isModified)
                SetAutoSaveIsModified(true);
        }

        public void SetAutoSaveIsModified(bool isModified)
        {
            AutoSaveIsModified = isModified;
            if (isModified)
                m_lastAutoSaveModification = DateTime.Now;
        }

        public TimeSpan GetTimeSpanFromLastAutoSaveModification()
        {
            return DateTime.Now - m_lastAutoSaveModification;
        }
    }
}
