// Stand-in for the vendor SDK's advanced message box delegate (exported by the application).
using System.Windows;

namespace GarsalinSDK.MVVM.Windows.MessageBoxes
{
    /// <summary>Shows an advanced message box and returns the answer.</summary>
    public delegate AdvancedMessageBoxResult ShowAdvancedMessageBox(string message, string title = null, AdvancedMessageBoxButton buttons = AdvancedMessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Asterisk, AdvancedMessageBoxResult defaultResult = AdvancedMessageBoxResult.OK);
}
