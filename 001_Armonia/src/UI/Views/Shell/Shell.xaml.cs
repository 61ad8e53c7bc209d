namespace Armonia.UI.Views.Shell
{
    using System.Windows;

    /// <summary>
    /// View of the shell: the main window. MacOsWindowControlBg and MenuBtn are looked up by the
    /// bootstrapper to place the window chrome.
    /// </summary>
    public partial class Shell
    {
        public Shell()
        {
            InitializeComponent();
        }

        private void onMenuButtonClick(object sender, RoutedEventArgs e)
        {
            MenuBtn.ContextMenu.PlacementTarget = MenuBtn;
            MenuBtn.ContextMenu.IsOpen = true;
        }
    }
}
