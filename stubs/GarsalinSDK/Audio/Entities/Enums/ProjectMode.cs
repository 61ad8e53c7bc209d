// Stand-in for the vendor SDK's kind of project.

namespace GarsalinSDK.Audio.Entities.Enums
{
    /// <summary>The kind of project being edited.</summary>
    public enum ProjectMode
    {
        Default,
        Standard,
        Installation,
        Designing,
        ExecutionOnline,
        Touring,
        Editing
    }
}
