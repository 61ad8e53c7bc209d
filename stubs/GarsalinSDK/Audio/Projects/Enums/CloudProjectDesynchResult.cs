// Stand-in for the vendor SDK's answer to a local/cloud project desynchronisation.

namespace GarsalinSDK.Audio.Projects.Enums
{
    /// <summary>Which copy wins when the local and the cloud project differ.</summary>
    public enum CloudProjectDesynchResult
    {
        TakeLocal
    }
}
