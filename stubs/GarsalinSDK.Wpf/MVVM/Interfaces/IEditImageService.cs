// Stand-in for the vendor SDK's image editing service contract (implemented by the application).
namespace GarsalinSDK.MVVM.Interfaces
{
    /// <summary>Opens an image for editing with the system's default handler.</summary>
    public interface IEditImageService
    {
        /// <summary>Opens the image at the path.</summary>
        void EditImage(string path);
    }
}
