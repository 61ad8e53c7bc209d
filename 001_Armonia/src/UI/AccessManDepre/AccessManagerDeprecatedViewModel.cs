/*
 * Deprecation warning box: Acknowledge records its answer and closes the box with true, and the
 * static create is exported as the CreateAccessManagerDeprecatedBox factory that builds a new box
 * on each call.
 */
namespace Armonia.UI.AccessManDepre
{
    using System.ComponentModel.Composition;
    using Armonia.UI.ViewModels;

    /// <summary>
    /// Warning that the access manager is deprecated.
    /// </summary>
    public class AccessManagerDeprecatedViewModel : ArmoniaScreen
    {
        public AccessManagerDeprecatedViewModel()
        {
            DisplayName = "Access manager";
        }

        /// <summary>
        /// Stays Closed, the enum's first and default value, when the box is shut without
        /// Acknowledge.
        /// </summary>
        public AccessManagerDeprecatedReturn Result { get; private set; }

        public void Acknowledge()
        {
            Result = AccessManagerDeprecatedReturn.Acknowledged;
            TryClose(true);
        }

        [Export(typeof(CreateAccessManagerDeprecatedBox))]
        private static AccessManagerDeprecatedViewModel create()
        {
            return new AccessManagerDeprecatedViewModel();
        }
    }
}
