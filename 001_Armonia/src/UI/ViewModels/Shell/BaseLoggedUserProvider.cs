namespace Armonia.UI.ViewModels.Shell
{
    using Armonia.UI.Shell;

    /// <summary>
    /// Base of the program's logged-user provider.
    /// </summary>
    public abstract class BaseLoggedUserProvider : ILoggedUserProvider
    {
    }
}
