/*
 * Finder box of offline objects: Mode is a bindable property whose only value is Entities, Close
 * shuts the box with false, and the static create is exported as the CreateOfflineObjectFinder
 * factory.
 */
namespace Armonia.UI.OfflineObjFinder
{
    using System.ComponentModel.Composition;
    using Armonia.UI.ViewModels;

    /// <summary>
    /// Finder of the objects of the project whose device is offline.
    /// </summary>
    public class OfflineObjFinderViewModel : ArmoniaScreen
    {
        private OfflineObjFinderMode m_mode;

        public OfflineObjFinderViewModel()
        {
            DisplayName = "Offline objects";
        }

        public OfflineObjFinderMode Mode
        {
            get => m_mode;
            // Notifies on every set, even when the value is unchanged, so bound views always
            // refresh.
            set { m_mode = value; NotifyOfPropertyChange(() => Mode); }
        }

        public void Close()
        {
            TryClose(false);
        }

        [Export(typeof(CreateOfflineObjectFinder))]
        private static OfflineObjFinderViewModel create()
        {
            return new OfflineObjFinderViewModel();
        }
    }
}
