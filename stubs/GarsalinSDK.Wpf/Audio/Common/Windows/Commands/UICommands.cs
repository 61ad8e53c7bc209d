// Stand-in for the vendor SDK's routed commands of the audio views.
using System.Windows.Input;

namespace GarsalinSDK.Audio.Common.Windows.Commands
{
    /// <summary>Routed commands shared by the audio views.</summary>
    public static class UICommands
    {
        public static readonly RoutedUICommand EditReadOnlyLayerOnSource = new RoutedUICommand("Edit read-only layer on source", nameof(EditReadOnlyLayerOnSource), typeof(UICommands));
    }
}
