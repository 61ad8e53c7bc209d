// Stand-in for the vendor SDK's event group identifiers.
namespace GarsalinSDK.Events.Identifiers
{
    public static class EventGroupIdentifiers
    {
        public const string ApplicationRunning = "ApplicationRunning";
        public const string DeviceReset = "DeviceReset";
        public const string LocalUserLogin = "LocalUserLogin";
        public const string ProjectLoaded = "ProjectLoaded";
        public const string UserLogin = "UserLogin";
    }
}
