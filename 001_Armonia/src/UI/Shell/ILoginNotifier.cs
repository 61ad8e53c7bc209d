namespace Armonia.UI.Shell
{
    /// <summary>
    /// Tells when a user of the access manager logs in or out.
    /// </summary>
    public interface ILoginNotifier
    {
    }
}
