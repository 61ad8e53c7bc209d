// Stand-in for the vendor SDK's provider of the collaborators of cloud projects.

namespace GarsalinSDK.Audio.Projects.Cloud
{
    /// <summary>Gives the collaborators of cloud projects.</summary>
    public interface IProvideProjectCollaborators
    {
    }
}
