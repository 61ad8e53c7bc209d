// Stand-in for the vendor SDK's file type registry contract.
namespace GarsalinSDK.IO
{
    public interface IFileTypeManager
    {
        void Register(string category, FileTypeHandler handler, bool replaceExisting);

        bool CanImport(string category);

        bool CanExport(string category);

        string GetDialogFilter(string category, FileDialogType type);

        bool TryGetDialogFilter(string category, FileDialogType type, out string filter);

        bool TryGetDialogExtensions(string category, FileDialogType type, out string[] extensions);

        bool TryImport<T>(string category, string path, out T data);

        bool TryExport<T>(string category, string path, T data);
    }
}
