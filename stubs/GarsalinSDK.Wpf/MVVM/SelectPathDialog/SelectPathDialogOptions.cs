// Stand-in for the vendor SDK's path dialog options.
namespace GarsalinSDK.MVVM.SelectPathDialog
{
    /// <summary>Options of a path dialog.</summary>
    public class SelectPathDialogOptions
    {
        /// <summary>Creates the options for a mode.</summary>
        public SelectPathDialogOptions(SelectPathDialogMode mode)
        {
            Mode = mode;
        }

        /// <summary>What the dialog selects.</summary>
        public SelectPathDialogMode Mode { get; }

        /// <summary>The dialog title.</summary>
        public string Title { get; set; }

        /// <summary>The WPF filter string ("Name|*.ext|...").</summary>
        public string Filter { get; set; }

        /// <summary>The 1-based filter selected first.</summary>
        public int FilterIndex { get; set; } = 1;

        /// <summary>The suggested file name.</summary>
        public string FileName { get; set; }

        /// <summary>The folder shown first.</summary>
        public string InitialDirectory { get; set; }
    }
}
