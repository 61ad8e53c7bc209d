namespace Armonia.UI.ViewModels.Desynch
{
    using System.ComponentModel.Composition;
    using GarsalinSDK.MVVM.Windows.Interfaces;

    /// <summary>
    /// Window that shows an item found out of sync with its device, under the question asked
    /// about it.
    /// </summary>
    public class DesynchWindowViewModel : ArmoniaScreen, IAdvancedWindow
    {
        public DesynchWindowViewModel(object item, string title)
        {
            Item = item;
            DisplayName = title;
        }

        /// <summary>The item out of sync.</summary>
        public object Item { get; }

        public void Close()
        {
            TryClose(true);
        }

        [Export(typeof(CreateDesynchWindow))]
        private static IAdvancedWindow create(object item, string title)
        {
            return new DesynchWindowViewModel(item, title);
        }
    }
}
