// Stand-in for Avalonia XPF's Win32 API shim set-up (plain stand-in).
using System.Reflection;

namespace AvaloniaUI.Xpf.WinApiShim
{
    /// <summary>Registers the assemblies whose Win32 calls are redirected off Windows.</summary>
    public static class WinApiShimSetup
    {
        /// <summary>Takes the assembly; no call is redirected by this stand-in.</summary>
        public static void AddLibrary(Assembly assembly)
        {
        }
    }
}
