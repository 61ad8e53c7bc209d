// Stand-in for the vendor SDK's actual speaker helpers (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Speaker.ActualSpeaker
{
    public static class ActualSpeakers
    {
    }
}
