namespace Armonia.UI.ViewModels.Shell
{
    using System;
    using Armonia.UI.Shell;

    /// <summary>
    /// Base of the panes the shell conducts.
    /// </summary>
    public class ShellPane : ArmoniaScreen, IShellPane
    {
        private Uri m_imageUri;

        public ShellPane(Guid guid)
        {
            Guid = guid;
        }

        public Guid Guid { get; }

        public Uri ImageUri
        {
            get => m_imageUri;
            set { m_imageUri = value; NotifyOfPropertyChange(() => ImageUri); }
        }
    }
}
