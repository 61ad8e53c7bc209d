namespace Armonia.UI.AcceptLicenseBox
{
    /// <summary>
    /// Creates the accept-new-licence box.
    /// </summary>
    public delegate AcceptLicenseBoxViewModel CreateAcceptNewLicenseBox();
}
