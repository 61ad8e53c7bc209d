// Stand-in for the vendor SDK's window placement extensions.
using System.Windows;

namespace GarsalinSDK.Windows.Extensions
{
    /// <summary>Reads and applies the placement of a window.</summary>
    public static class WindowExtensions
    {
        /// <summary>Places the window; a minimized state opens normal, an empty size keeps the window's own.</summary>
        public static void ApplyScreenSettings(this Window window, WindowScreenSettings settings)
        {
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = settings.Location.X;
            window.Top = settings.Location.Y;
            if (!settings.Size.IsEmpty && settings.Size.Width > 0 && settings.Size.Height > 0)
            {
                window.Width = settings.Size.Width;
                window.Height = settings.Size.Height;
            }
            window.WindowState = settings.State == WindowState.Minimized ? WindowState.Normal : settings.State;
        }

        /// <summary>The placement of the window, with the normal bounds when it is maximized.</summary>
        public static WindowScreenSettings GetScreenSettings(this Window window)
        {
            var bounds = window.WindowState == WindowState.Normal ? new Rect(window.Left, window.Top, window.ActualWidth, window.ActualHeight) : window.RestoreBounds;
            return new WindowScreenSettings(window.WindowState, bounds.Location, bounds.Size);
        }
    }
}
