// Stand-in for Avalonia XPF's bridge between WPF windows and Avalonia top levels (plain stand-in).
using Avalonia.Controls;

namespace AvaloniaUI.Xpf.WpfAbstractions
{
    /// <summary>Finds the Avalonia objects behind WPF windows.</summary>
    public static class XpfWpfAbstraction
    {
        /// <summary>The Avalonia top level of a WPF window; none without the layer, so callers use their fallback.</summary>
        public static TopLevel GetAvaloniaTopLevelForWindow(System.Windows.Window window)
        {
            return null;
        }

        /// <summary>The Avalonia window of a WPF window; none without the layer.</summary>
        public static Window GetAvaloniaWindowForWindow(this System.Windows.Window window)
        {
            return null;
        }
    }
}
