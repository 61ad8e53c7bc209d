// Stand-in for the vendor SDK's file dialog kinds.
namespace GarsalinSDK.IO
{
    public enum FileDialogType
    {
        Import,
        Export,
    }
}
