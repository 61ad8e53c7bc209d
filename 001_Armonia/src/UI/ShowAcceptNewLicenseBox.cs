namespace Armonia.UI
{
    using Armonia.UI.AcceptLicenseBox;

    /// <summary>
    /// Shows the accept-new-licence box; any result but Declined counts as accepted.
    /// </summary>
    public delegate AcceptLicenseBoxReturn ShowAcceptNewLicenseBox();
}
