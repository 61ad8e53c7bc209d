namespace Armonia.UI
{
    using System.Collections.Generic;
    using Armonia.UI.AutoUpdateBox;
    using GarsalinSDK.AutoUpdate.Interfaces;

    /// <summary>
    /// Shows the new-version box for the given versions.
    /// </summary>
    public delegate AutoUpdateMessageBoxResult ShowAutoUpdateMessageBox(IEnumerable<IVersionDetails> versions);
}
