/*
 * New-version box built through the exported CreateAutoUpdateMessageBox factory from the versions
 * to offer; each button records its answer in Result and closes the box.
 */
namespace Armonia.UI.AutoUpdateBox
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using Armonia.UI.ViewModels;
    using GarsalinSDK.AutoUpdate.Interfaces;

    /// <summary>
    /// Box that offers the new versions of the application.
    /// </summary>
    public class AutoUpdateMessageBoxViewModel : ArmoniaScreen
    {
        public AutoUpdateMessageBoxViewModel(IEnumerable<IVersionDetails> versions)
        {
            // Copies the sequence into a list once, so the box keeps a fixed snapshot of the
            // versions; a null sequence throws here.
            Versions = versions.ToList();
            DisplayName = "Update";
        }

        /// <summary>The versions offered.</summary>
        public List<IVersionDetails> Versions { get; }

        /// <summary>The answer; No when the box is closed.</summary>
        public AutoUpdateMessageBoxResult Result { get; private set; }

        public void Yes() => close(AutoUpdateMessageBoxResult.Yes);

        public void No() => close(AutoUpdateMessageBoxResult.No);

        public void Skip() => close(AutoUpdateMessageBoxResult.Skip);

        private void close(AutoUpdateMessageBoxResult result)
        {
            Result = result;
            // Only Yes closes with true; No and Skip both close with false, so the close result
            // alone cannot tell them apart and Result must be read.
            TryClose(result == AutoUpdateMessageBoxResult.Yes);
        }

        [Export(typeof(CreateAutoUpdateMessageBox))]
        private static AutoUpdateMessageBoxViewModel create(IEnumerable<IVersionDetails> versions)
        {
            return new AutoUpdateMessageBoxViewModel(versions);
        }
    }
}
