namespace Armonia.UI.AccessManagerLogin
{
    /// <summary>
    /// The login box of the access manager, as the window manager shows it.
    /// </summary>
    public interface IAccessManagerLoginBox
    {
    }
}
