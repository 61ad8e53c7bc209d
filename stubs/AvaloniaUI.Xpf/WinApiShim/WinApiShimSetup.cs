// Stand-in for Avalonia XPF's Win32 API shim set-up (plain stand-in).
using System.Collections.Generic;
using System.Reflection;

namespace AvaloniaUI.Xpf.WinApiShim
{
    /// <summary>Registers the assemblies whose Win32 calls are redirected off Windows.</summary>
    public static class WinApiShimSetup
    {
        private static readonly List<Assembly> m_libraries = new List<Assembly>();

        /// <summary>Records the assembly; no call is redirected by this stand-in.</summary>
        public static void AddLibrary(Assembly assembly)
        {
            if (!m_libraries.Contains(assembly))
                m_libraries.Add(assembly);
        }
    }
}
