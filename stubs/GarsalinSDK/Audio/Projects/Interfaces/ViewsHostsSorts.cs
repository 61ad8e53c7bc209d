// Stand-in for the vendor SDK's sort orders of the views-hosts list.

namespace GarsalinSDK.Audio.Projects.Interfaces
{
    /// <summary>How the views-hosts list is sorted.</summary>
    public enum ViewsHostsSorts
    {
        Custom
    }
}
