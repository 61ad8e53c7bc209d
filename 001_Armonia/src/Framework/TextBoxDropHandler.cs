using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Armonia.Framework
{
    /// <summary>
    /// Rejects the drops of text onto the text controls of a macOS window.
    ///
    /// The native text input of an Avalonia window turns into NSTextInputContext dragging
    /// destination callbacks. Whatever brings the cursor through a text input with the left
    /// button - a text drag or the window title on recent macOS - can therefore hang the
    /// application.
    ///
    /// A drop of text, rich text, XAML or a bitmap onto an enabled, editable text control is
    /// refused. A drop that is already handled, that carries no data or that allows no effect
    /// is left alone.
    /// </summary>
    internal static class TextBoxDropHandler
    {
        private static bool m_isInstalled;

        private static void textControl_OnDrop(object sender, DragEventArgs args)
        {
            // Leaving these drops untouched keeps other handlers and the default drag behaviour in
            // charge of them.
            if (args.Handled || args.Data == null || args.AllowedEffects == DragDropEffects.None)
            {
                return;
            }

            // Disabled and read-only controls would not accept the drop anyway, so they are left
            // alone.
            if (sender is not UIElement element || !element.IsEnabled || (sender is TextBoxBase textBoxBase && textBoxBase.IsReadOnly))
            {
                return;
            }

            if (!isTextEditorDrop(args.Data))
            {
                return;
            }

            // Setting no effect and marking the event handled stops the control's own text editor
            // from inserting the data.
            args.Effects = DragDropEffects.None;
            args.Handled = true;
        }

        private static bool isTextEditorDrop(IDataObject data)
        {
            return data.GetDataPresent(DataFormats.UnicodeText)
                || data.GetDataPresent(DataFormats.Text)
                || data.GetDataPresent(DataFormats.Rtf)
                || data.GetDataPresent(DataFormats.Xaml)
                || data.GetDataPresent(DataFormats.XamlPackage)
                || data.GetDataPresent(DataFormats.Bitmap);
        }

        public static void Install()
        {
            // Registering a class handler twice would run textControl_OnDrop twice for every drop.
            if (m_isInstalled || !System.OperatingSystem.IsMacOS())
            {
                return;
            }

            m_isInstalled = true;

            EventManager.RegisterClassHandler(typeof(TextBoxBase), DragDrop.DropEvent, new DragEventHandler(textControl_OnDrop));

            // PasswordBox does not derive from TextBoxBase, so it needs its own registration.
            EventManager.RegisterClassHandler(typeof(PasswordBox), DragDrop.DropEvent, new DragEventHandler(textControl_OnDrop));
        }
    }
}
