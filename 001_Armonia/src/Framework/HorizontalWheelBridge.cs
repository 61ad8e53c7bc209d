/*
 * Turns horizontal wheel movement on any Avalonia TopLevel into mouse-tilt events raised under the
 * pointer.
 */
namespace Armonia.Framework;

using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using GarsalinSDK.Controls.Events.MouseTilt;

internal static class HorizontalWheelBridge {
    private const double WHEEL_DELTA = 120.0;

    private static bool m_isInstalled;

    private static void topLevel_OnPointerWheelChanged(PointerWheelEventArgs args) {
        // Scales Delta.X to wheel units and flips its sign: X = 1.0 gives -120, while X = 0.004
        // rounds to 0 and is dropped, as are purely vertical scrolls.
        int horizontalDelta = (int)Math.Round(-args.Delta.X * WHEEL_DELTA);
        if (horizontalDelta == 0) {
            return;
        }

        MouseTiltHelper.RaiseMouseTiltUnderPointer(horizontalDelta);
    }

    public static void Install() {
        if (m_isInstalled) {
            return;
        }

        m_isInstalled = true;

        // Tunnel routing with handledEventsToo sees the event before a child control can handle
        // it, and still sees it when one does.
        InputElement.PointerWheelChangedEvent.AddClassHandler<TopLevel>(
            (_, args) => topLevel_OnPointerWheelChanged(args),
            RoutingStrategies.Tunnel,
            handledEventsToo: true);
    }
}
