// Stand-in for the vendor SDK's horizontal wheel ("mouse tilt") event helper.
using System.Windows;
using System.Windows.Input;

namespace GarsalinSDK.Controls.Events.MouseTilt
{
    /// <summary>Raises the horizontal wheel event on WPF elements.</summary>
    public static class MouseTiltHelper
    {
        /// <summary>The bubbling horizontal wheel event; the delta is carried as a mouse wheel delta.</summary>
        public static readonly RoutedEvent MouseTiltEvent = EventManager.RegisterRoutedEvent("MouseTilt", RoutingStrategy.Bubble, typeof(MouseWheelEventHandler), typeof(MouseTiltHelper));

        /// <summary>Raises the event on the element under the mouse pointer.</summary>
        public static void RaiseMouseTiltUnderPointer(int delta)
        {
            if (Mouse.DirectlyOver is UIElement element)
                element.RaiseEvent(new MouseWheelEventArgs(Mouse.PrimaryDevice, System.Environment.TickCount, delta) { RoutedEvent = MouseTiltEvent });
        }
    }
}
