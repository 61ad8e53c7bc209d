// Stand-in for the vendor SDK's kinds of automatic test.

namespace GarsalinSDK.Audio.Entities.AutoTests
{
    /// <summary>The kinds of automatic test.</summary>
    public enum AutoTestType
    {
        Discovery,
        AddEntities,
        ShowHideDetails,
        EditableState,
        VisibilityState,
        RemoveEntities,
        ResetEntities,
        NetworkInterfaces
    }
}
