using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Platform;
using System;

namespace Armonia.Framework
{
    /// <summary>
    /// Attaches the native window of every dialog as a child of the native window of its owner
    /// through NSWindow.addChildWindow, and detaches it again when the dialog is closed.
    ///
    /// The child relationship gives AppKit the parent window as a lookup target that does not
    /// depend on key state, on the main window or on z-order.
    /// </summary>
    internal static class MacWindowHierarchy
    {
        private const string NSWINDOW_HANDLE_DESCRIPTOR = "NSWindow";

        private static void attachToOwner(Window dialog)
        {
            // Dialogs with no owner window have nothing to attach to and stay independent.
            if (dialog.Owner is not Window owner)
            {
                return;
            }

            var childWindow = getNsWindow(dialog);
            var parentWindow = getNsWindow(owner);
            // A zero handle means the platform handle is missing or is not an NSWindow, so no
            // AppKit call is made.
            if (childWindow == IntPtr.Zero || parentWindow == IntPtr.Zero)
            {
                return;
            }

            MacApplication.AddChildWindow(parentWindow, childWindow);

            // The handler removes itself, so closing the dialog detaches it exactly once and the
            // lambda keeps no reference alive.
            EventHandler onClosed = null;
            onClosed = (sender, args) =>
            {
                dialog.Closed -= onClosed;

                MacApplication.RemoveChildWindow(parentWindow, childWindow);
            };
            dialog.Closed += onClosed;
        }

        private static IntPtr getNsWindow(TopLevel topLevel)
        {
            if (topLevel.TryGetPlatformHandle() is not { } platformHandle || platformHandle.HandleDescriptor != NSWINDOW_HANDLE_DESCRIPTOR)
            {
                return IntPtr.Zero;
            }

            return platformHandle.Handle;
        }

        private static void onWindowOpened(Window window)
        {
            if (!window.IsDialog)
            {
                return;
            }

            // The opened event fires for every dialog, including ones opened programmatically with no owner at all.
            EventHandler onOpened = null;
            // Attaching waits for Opened because the native window of the dialog may not exist
            // before it is shown.
            onOpened = (sender, args) =>
            {
                window.Opened -= onOpened;

                attachToOwner(window);
            };
            window.Opened += onOpened;
        }

        public static void Install()
        {
            if (!OperatingSystem.IsMacOS())
            {
                return;
            }

            // A direct class handler on Window sees every window without having to subscribe to
            // each instance.
            Window.WindowOpenedEvent.AddClassHandler<Window>((window, args) => onWindowOpened(window), RoutingStrategies.Direct);
        }
    }
}
