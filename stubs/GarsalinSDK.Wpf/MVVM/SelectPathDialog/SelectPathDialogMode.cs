// Stand-in for the vendor SDK's path dialog modes.
namespace GarsalinSDK.MVVM.SelectPathDialog
{
    /// <summary>What a path dialog selects.</summary>
    public enum SelectPathDialogMode
    {
        /// <summary>One existing file.</summary>
        SingleSelectFileInFolder,

        /// <summary>One or more existing files.</summary>
        MultiSelectFileInFolder,

        /// <summary>A file to save.</summary>
        SaveFileInFolder,

        /// <summary>One folder.</summary>
        SingleSelectFolder,

        /// <summary>Same as <see cref="SingleSelectFileInFolder" />.</summary>
        Open = SingleSelectFileInFolder,

        /// <summary>Same as <see cref="MultiSelectFileInFolder" />.</summary>
        OpenMultiple = MultiSelectFileInFolder,

        /// <summary>Same as <see cref="SaveFileInFolder" />.</summary>
        Create = SaveFileInFolder
    }
}
