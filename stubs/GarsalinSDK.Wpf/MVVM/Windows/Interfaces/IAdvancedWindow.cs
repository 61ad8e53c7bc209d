// Stand-in for the vendor SDK's advanced window view-model contract.
namespace GarsalinSDK.MVVM.Windows.Interfaces
{
    /// <summary>A view model shown as an advanced window.</summary>
    public interface IAdvancedWindow
    {
    }
}
