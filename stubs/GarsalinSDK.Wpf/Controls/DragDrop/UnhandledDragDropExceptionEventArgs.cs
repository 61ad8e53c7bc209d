// Stand-in for the vendor SDK's drag-and-drop failure event arguments.
using System;

namespace GarsalinSDK.Controls.DragDrop
{
    /// <summary>An exception thrown during a drag-and-drop operation.</summary>
    public class UnhandledDragDropExceptionEventArgs : EventArgs
    {
        /// <summary>The exception.</summary>
        public Exception Exception { get; }

        /// <summary>True once a subscriber has handled the exception.</summary>
        public bool Handled { get; set; }
    }
}
