// Stand-in for the vendor SDK's path dialog delegate (exported by the application).
namespace GarsalinSDK.MVVM.SelectPathDialog
{
    /// <summary>Shows a path dialog.</summary>
    public delegate SelectedPathDialogResult ShowSelectPathDialog(SelectPathDialogOptions options);
}
