// Stand-in for the vendor SDK's folder-opening service contract (implemented by the application).
namespace GarsalinSDK.MVVM.Interfaces
{
    /// <summary>Opens a folder with the system's default handler.</summary>
    public interface IOpenFolderService
    {
        /// <summary>Opens the folder at the path.</summary>
        void OpenFolder(string path);
    }
}
