namespace Armonia.UI
{
    using Armonia.UI.AccessManagerLogin;

    /// <summary>
    /// Creates the access-manager login box.
    /// </summary>
    public delegate IAccessManagerLoginBox CreateAccessManagerLoginBox();
}
