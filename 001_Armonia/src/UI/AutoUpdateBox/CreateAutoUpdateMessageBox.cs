namespace Armonia.UI.AutoUpdateBox
{
    using System.Collections.Generic;
    using GarsalinSDK.AutoUpdate.Interfaces;

    /// <summary>
    /// Creates the new-version box for the given versions.
    /// </summary>
    public delegate AutoUpdateMessageBoxViewModel CreateAutoUpdateMessageBox(IEnumerable<IVersionDetails> versions);
}
