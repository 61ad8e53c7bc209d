// Stand-in for the vendor SDK's cloud project version.

namespace GarsalinSDK.Audio.Projects.Cloud.Models
{
    /// <summary>A saved version of a cloud project.</summary>
    public class VersionItem : BaseItem
    {
    }
}
