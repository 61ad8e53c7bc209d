// Stand-in for the vendor SDK's cloud project file formats.
namespace GarsalinSDK.WebSDK.CloudProjects.Enums
{
    /// <summary>File format of a cloud project version.</summary>
    public enum ProjectVersionFileFormat
    {
        FileV2
    }
}
