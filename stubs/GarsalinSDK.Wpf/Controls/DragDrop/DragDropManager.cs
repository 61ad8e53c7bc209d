// Stand-in for the vendor SDK's drag-and-drop manager (plain stand-in: the SDK's own drag sources are not here).
using System;

namespace GarsalinSDK.Controls.DragDrop
{
    /// <summary>Runs the SDK's drag-and-drop operations.</summary>
    public static class DragDropManager
    {
#pragma warning disable CS0067 // raised by the SDK's drag sources, which this stand-in does not have
        /// <summary>Raised when a drag-and-drop operation throws.</summary>
        public static event EventHandler<UnhandledDragDropExceptionEventArgs> UnhandledException;
#pragma warning restore CS0067
    }
}
