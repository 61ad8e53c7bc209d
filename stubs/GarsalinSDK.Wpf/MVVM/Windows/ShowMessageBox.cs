// Stand-in for the vendor SDK's message box delegate (exported by the application).
using System.Windows;

namespace GarsalinSDK.MVVM.Windows
{
    /// <summary>Shows a message box and returns the answer.</summary>
    public delegate MessageBoxResult ShowMessageBox(string message, string title = null, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Asterisk, MessageBoxResult defaultResult = MessageBoxResult.OK);
}
