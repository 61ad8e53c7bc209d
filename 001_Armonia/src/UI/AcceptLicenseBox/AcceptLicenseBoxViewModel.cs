namespace Armonia.UI.AcceptLicenseBox
{
    using System.ComponentModel.Composition;
    using Armonia.UI.ViewModels;

    /// <summary>
    /// Box that asks the user to accept the changed licence of the application.
    /// </summary>
    public class AcceptLicenseBoxViewModel : ArmoniaScreen
    {
        public AcceptLicenseBoxViewModel()
        {
            DisplayName = "License";
        }

        /// <summary>The answer; Declined until the user accepts.</summary>
        public AcceptLicenseBoxReturn Result { get; private set; }

        public void Accept()
        {
            Result = AcceptLicenseBoxReturn.Accepted;
            TryClose(true);
        }

        public void Decline()
        {
            Result = AcceptLicenseBoxReturn.Declined;
            TryClose(false);
        }

        [Export(typeof(CreateAcceptNewLicenseBox))]
        private static AcceptLicenseBoxViewModel create()
        {
            return new AcceptLicenseBoxViewModel();
        }
    }
}
