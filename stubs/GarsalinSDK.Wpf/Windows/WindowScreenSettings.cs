// Stand-in for the vendor SDK's window placement record.
using System.Windows;

namespace GarsalinSDK.Windows
{
    /// <summary>State, location and size of a window.</summary>
    public class WindowScreenSettings
    {
        /// <summary>Creates the placement.</summary>
        public WindowScreenSettings(WindowState state, Point location, Size size)
        {
            State = state;
            Location = location;
            Size = size;
        }

        /// <summary>The window state.</summary>
        public WindowState State { get; }

        /// <summary>The top-left corner.</summary>
        public Point Location { get; }

        /// <summary>The size.</summary>
        public Size Size { get; }
    }
}
