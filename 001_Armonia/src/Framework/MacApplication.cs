/*
 * Attaches and detaches native macOS child windows by sending Objective-C messages through the
 * libobjc runtime. Each call registers its selector by name and sends it to the parent window.
 * Zero handles are ignored and any exception is swallowed, so window handling never fails the
 * caller.
 */
namespace Armonia.Framework
{
    using System;
    using System.Runtime.InteropServices;

    using Avalonia.Threading;

    internal static class MacApplication
    {
        /// <summary>
        /// Passed as the ordering argument, so the child window is kept above its parent.
        /// </summary>
        private const long NSWINDOW_ABOVE = 1;

        // Objective-C runtime bindings (no Cocoa/AppKit NuGet package needed)
        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "sel_registerName")]
        private static extern IntPtr ObjCRegisterSelector(string name);

        /// <summary>
        /// objc_msgSend is declared twice with different signatures, so each message is sent with
        /// exactly its own argument list.
        /// </summary>
        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "objc_msgSend")]
        private static extern void ObjCSendMessageVoidWithHandle(IntPtr receiver, IntPtr selector, IntPtr handle);

        [DllImport("/usr/lib/libobjc.dylib", EntryPoint = "objc_msgSend")]
        private static extern void ObjCSendMessageVoidWithOrder(IntPtr receiver, IntPtr selector, IntPtr handle, long order);

        public static void AddChildWindow(IntPtr parent, IntPtr child) {
            if (parent == IntPtr.Zero || child == IntPtr.Zero) return;

            try {
                var addChildWindowSelector = ObjCRegisterSelector("addChildWindow:ordered:");
                ObjCSendMessageVoidWithOrder(parent, addChildWindowSelector, child, NSWINDOW_ABOVE);
            } catch {
                // Do not crash
            }
        }

        public static void RemoveChildWindow(IntPtr parent, IntPtr child) {
            if (parent == IntPtr.Zero || child == IntPtr.Zero) return;

            try {
                var removeChildWindowSelector = ObjCRegisterSelector("removeChildWindow:");
                ObjCSendMessageVoidWithHandle(parent, removeChildWindowSelector, child);
            } catch {
                // Do not crash
            }
        }
    }
}
