// Stand-in for the vendor SDK's file dialog (on the WPF open and save dialogs).
using System.Windows;
using Microsoft.Win32;

namespace GarsalinSDK.Windows.Dialogs
{
    /// <summary>An open or save file dialog.</summary>
    public class FileDialog
    {
        private readonly Microsoft.Win32.FileDialog m_dialog;

        /// <summary>Creates an open dialog (optionally multi-select) or a save dialog.</summary>
        public FileDialog(bool save, bool multiselect, string title, string filter, int filterIndex, string fileName, string initialDirectory)
        {
            m_dialog = save ? new SaveFileDialog() : new OpenFileDialog { Multiselect = multiselect };
            m_dialog.Title = title ?? string.Empty;
            m_dialog.Filter = filter ?? string.Empty;
            m_dialog.FilterIndex = filterIndex;
            m_dialog.FileName = fileName ?? string.Empty;
            m_dialog.InitialDirectory = initialDirectory ?? string.Empty;
        }

        /// <summary>The 1-based filter index chosen.</summary>
        public int FilterIndex => m_dialog.FilterIndex;

        /// <summary>The chosen files.</summary>
        public string[] FileNames => m_dialog.FileNames;

        /// <summary>Shows the dialog over the owner.</summary>
        public bool? ShowDialog(Window owner)
        {
            return owner == null ? m_dialog.ShowDialog() : m_dialog.ShowDialog(owner);
        }
    }
}
