// Stand-in for the vendor SDK's details panel of a device-linked entity.
using System.Windows.Controls;

namespace GarsalinSDK.Audio.Controls
{
    /// <summary>The details panel of a device-linked entity.</summary>
    public class RemoteableEntityDetailsControl : UserControl
    {
    }
}
