namespace Armonia.UI.Views.SplashScreen
{
    /// <summary>
    /// View of the splash screen.
    /// </summary>
    public partial class SplashScreen
    {
        public SplashScreen()
        {
            InitializeComponent();
        }
    }
}
