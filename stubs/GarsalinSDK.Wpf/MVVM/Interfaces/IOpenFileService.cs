// Stand-in for the vendor SDK's file-opening service contract (implemented by the application).
namespace GarsalinSDK.MVVM.Interfaces
{
    /// <summary>Opens a file with the system's default handler.</summary>
    public interface IOpenFileService
    {
        /// <summary>Opens the file at the path.</summary>
        void OpenFile(string path);
    }
}
