namespace Armonia.UI.Shell
{
    /// <summary>
    /// Provides the user logged in the application; exported for the parts that need it.
    /// </summary>
    public interface ILoggedUserProvider
    {
    }
}
