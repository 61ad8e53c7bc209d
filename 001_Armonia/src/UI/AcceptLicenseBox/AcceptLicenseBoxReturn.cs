namespace Armonia.UI.AcceptLicenseBox
{
    /// <summary>
    /// Answer of the accept-new-licence box; any value but Declined accepts the licence.
    /// </summary>
    public enum AcceptLicenseBoxReturn
    {
        /// <summary>The licence was not accepted (or the box was closed).</summary>
        Declined = 0,

        /// <summary>The licence was accepted.</summary>
        Accepted = 1,
    }
}
