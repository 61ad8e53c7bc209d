// Stand-in for Avalonia XPF's AppBuilder extension (WPF on Avalonia is not served: a plain stand-in).
using Avalonia;

namespace AvaloniaUI.Xpf
{
    /// <summary>Adds the WPF-on-Avalonia layer to an Avalonia application builder.</summary>
    public static class AppBuilderExtensions
    {
        /// <summary>Plain stand-in: the builder is returned unchanged.</summary>
        public static AppBuilder WithAvaloniaXpf(this AppBuilder builder)
        {
            return builder;
        }
    }
}
