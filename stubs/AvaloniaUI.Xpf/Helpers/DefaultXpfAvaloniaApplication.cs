// Stand-in for Avalonia XPF's default Avalonia application class (plain stand-in).
namespace AvaloniaUI.Xpf.Helpers
{
    /// <summary>The Avalonia application that hosts the WPF windows; a plain Avalonia application here.</summary>
    public class DefaultXpfAvaloniaApplication : Avalonia.Application
    {
    }
}
