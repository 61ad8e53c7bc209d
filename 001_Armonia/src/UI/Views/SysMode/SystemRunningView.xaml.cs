namespace Armonia.UI.Views.SysMode
{
    /// <summary>
    /// View of the window shown while the system deploys.
    /// </summary>
    public partial class SystemRunningView
    {
        public SystemRunningView()
        {
            InitializeComponent();
        }
    }
}
