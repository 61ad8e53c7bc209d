// Stand-in for the vendor SDK's advanced message box view-model contract.
namespace GarsalinSDK.MVVM.Windows.Interfaces
{
    /// <summary>A view model shown as an advanced message box.</summary>
    public interface IAdvancedMessageBox
    {
    }
}
