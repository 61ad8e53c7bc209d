// Stand-in for the vendor SDK's folder dialog (on the WPF folder dialog).
using System.Windows;
using Microsoft.Win32;

namespace GarsalinSDK.Windows.Dialogs
{
    /// <summary>A folder selection dialog.</summary>
    public class FolderBrowserDialog
    {
        private readonly OpenFolderDialog m_dialog = new OpenFolderDialog();

        /// <summary>Creates the dialog.</summary>
        public FolderBrowserDialog(string title, string initialDirectory)
        {
            m_dialog.Title = title ?? string.Empty;
            m_dialog.InitialDirectory = initialDirectory ?? string.Empty;
        }

        /// <summary>The chosen folder.</summary>
        public string SelectedPath => m_dialog.FolderName;

        /// <summary>Shows the dialog over the owner.</summary>
        public bool? ShowDialog(Window owner)
        {
            return owner == null ? m_dialog.ShowDialog() : m_dialog.ShowDialog(owner);
        }
    }
}
