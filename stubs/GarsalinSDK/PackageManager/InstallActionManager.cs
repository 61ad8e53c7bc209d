// Stand-in for the vendor SDK's registry of the actions a package may ask for once installed.
using System;
using System.Collections.Generic;

namespace GarsalinSDK.PackageManager
{
    public class InstallActionManager
    {
        private readonly List<Type> m_actions = new List<Type>();

        public static InstallActionManager Instance { get; } = new InstallActionManager();

        public void RegisterAction<T>()
        {
            lock (m_actions)
            {
                if (!m_actions.Contains(typeof(T)))
                    m_actions.Add(typeof(T));
            }
        }
    }
}
