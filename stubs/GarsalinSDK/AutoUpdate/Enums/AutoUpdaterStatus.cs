// Stand-in for the vendor SDK's auto-updater states.
namespace GarsalinSDK.AutoUpdate.Enums
{
    public enum AutoUpdaterStatus
    {
        Idle,
        Downloading,
    }
}
