namespace Armonia.UI.ViewModels.Shell
{
    using System;
    using Armonia.UI.Shell;

    /// <summary>
    /// Base of the panes the shell conducts.
    /// </summary>
    public class ShellPane : ArmoniaScreen, IShellPane
    {
        public ShellPane(Guid guid)
        {
            Guid = guid;
        }

        public Guid Guid { get; }

        public Uri ImageUri { get; set; }
    }
}
