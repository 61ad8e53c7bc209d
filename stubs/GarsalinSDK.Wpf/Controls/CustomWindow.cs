// Stand-in for the vendor SDK's custom-chrome window.
using System.Windows;

namespace GarsalinSDK.Controls
{
    /// <summary>The SDK's window with its own chrome; a plain WPF window here.</summary>
    public class CustomWindow : Window
    {
    }
}
