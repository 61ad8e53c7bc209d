// Stand-in for Avalonia XPF's keyboard mapping helper (plain stand-in).
namespace AvaloniaUI.Xpf.WinApiShim
{
    /// <summary>Keyboard mapping of the WPF-on-Avalonia layer.</summary>
    public static class XpfKeyboard
    {
        /// <summary>Maps the macOS modifier keys; nothing to map without the layer.</summary>
        public static void MapMacOSKeys()
        {
        }
    }
}
