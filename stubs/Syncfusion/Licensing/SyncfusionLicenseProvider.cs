// Stand-in for the grid vendor's licence provider (plain stand-in: the key stays a placeholder, nothing is unlocked).
namespace Syncfusion.Licensing
{
    /// <summary>Licence registration of the grid controls.</summary>
    public static class SyncfusionLicenseProvider
    {
        /// <summary>Accepts the key and unlocks nothing.</summary>
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
