// Stand-in for the vendor SDK's exception box delegate (exported by the application).
using System;

namespace GarsalinSDK.MVVM.Windows
{
    /// <summary>Shows an exception to the user.</summary>
    public delegate void ShowExceptionBox(Exception ex, string title = null, string message = null);
}
