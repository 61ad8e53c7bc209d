// Stand-in for the vendor SDK's application cursor helper.
using System;
using System.Windows.Input;

namespace GarsalinSDK.Windows.Input
{
    /// <summary>Overrides the cursor of the whole application.</summary>
    public static class CursorHandler
    {
        /// <summary>Sets the cursor; disposing the result restores the previous one.</summary>
        public static IDisposable SetCursor(Cursor cursor)
        {
            var previous = Mouse.OverrideCursor;
            Mouse.OverrideCursor = cursor;
            return new Restore(previous);
        }

        private sealed class Restore : IDisposable
        {
            private readonly Cursor m_previous;

            public Restore(Cursor previous)
            {
                m_previous = previous;
            }

            public void Dispose()
            {
                Mouse.OverrideCursor = m_previous;
            }
        }
    }
}
