namespace Armonia.UI.SplashScreen
{
    using Caliburn.Micro;

    /// <summary>
    /// The splash screen shown while the application starts; it closes itself when the start-up
    /// work is done.
    /// </summary>
    public interface ISplashScreen : IScreen
    {
    }
}
