// Stand-in for the vendor SDK's speaker managers (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Speaker.Managers
{
    public static class SpeakerManagers
    {
    }
}
