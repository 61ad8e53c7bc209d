// Stand-in for the vendor SDK's path dialog result.
using System;
using System.Collections.Generic;

namespace GarsalinSDK.MVVM.SelectPathDialog
{
    /// <summary>The paths chosen in a path dialog, with the filter and the chosen filter index so a caller can map the index to its extension.</summary>
    public class SelectedPathDialogResult
    {
        /// <summary>A cancelled dialog.</summary>
        public SelectedPathDialogResult(string filter)
            : this(filter, -1)
        {
        }

        /// <summary>A dialog that returned paths.</summary>
        public SelectedPathDialogResult(string filter, int filterIndex, params string[] paths)
        {
            Filter = filter;
            FilterIndex = filterIndex;
            Paths = paths ?? Array.Empty<string>();
        }

        /// <summary>The filter string the dialog used.</summary>
        public string Filter { get; }

        /// <summary>The 1-based filter index chosen, or -1 when there is none.</summary>
        public int FilterIndex { get; }

        /// <summary>The chosen paths.</summary>
        public IReadOnlyList<string> Paths { get; }

        /// <summary>True when nothing was chosen.</summary>
        public bool WasCanceled => Paths.Count == 0;
    }
}
