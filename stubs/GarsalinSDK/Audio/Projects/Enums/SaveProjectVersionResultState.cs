// Stand-in for the vendor SDK's outcome of a cloud project save.

namespace GarsalinSDK.Audio.Projects.Enums
{
    /// <summary>Where a project version ended up after a cloud save.</summary>
    public enum SaveProjectVersionResultState
    {
        Faulted,
        SavedOnCloud,
        SavedOnLocalFolder
    }
}
