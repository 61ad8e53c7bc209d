namespace Armonia.UI.AccessManagerLogin
{
    /// <summary>
    /// The access-manager login screen.
    /// </summary>
    public interface IAccessManagerLogin : IAccessManagerLoginBox
    {
    }
}
