// Stand-in for Caliburn.Micro's WPF platform IWindowManager (the synchronous shape the project calls).
using System.Collections.Generic;

namespace Caliburn.Micro
{
    /// <summary>Shows view models as windows.</summary>
    public interface IWindowManager
    {
        /// <summary>Shows a modal window for the view model and returns its dialog result.</summary>
        bool? ShowDialog(object rootModel, object context = null);

        /// <summary>Shows a non-modal window for the view model.</summary>
        void ShowWindow(object rootModel, object context = null);

        /// <summary>Shows a popup for the view model; the settings are set on the popup by property name.</summary>
        void ShowPopup(object rootModel, object context = null, IDictionary<string, object> settings = null);
    }
}
