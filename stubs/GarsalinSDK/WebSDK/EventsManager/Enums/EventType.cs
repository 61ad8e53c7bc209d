// Stand-in for the vendor web service's event kinds.
namespace GarsalinSDK.WebSDK.EventsManager.Enums
{
    public enum EventType
    {
        Unassigned,
        DiagnosticsTest,
        SpeakerPreset,
    }
}
