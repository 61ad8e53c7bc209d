// Stand-in for the vendor SDK's event kinds.
namespace GarsalinSDK.Events.Enums
{
    public enum EventType
    {
        Unassigned,
        DiagnosticsTest,
        SpeakerPreset,
    }
}
