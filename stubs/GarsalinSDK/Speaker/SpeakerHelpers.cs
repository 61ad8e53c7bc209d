// Stand-in for the vendor SDK's speaker helpers (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Speaker
{
    public static class SpeakerHelpers
    {
    }
}
