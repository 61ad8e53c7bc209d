namespace Armonia.UI.GarsalinLogin
{
    using System.ComponentModel.Composition;
    using System.Threading;
    using Armonia.UI.ViewModels;
    using Caliburn.Micro;
    using GarsalinSDK.WebSDK.OAuth.Interfaces;

    /// <summary>
    /// Box of the vendor account: signs the user in through the login manager.
    /// </summary>
    public class GarsalinLoginViewModel : ArmoniaScreen
    {
        public GarsalinLoginViewModel()
        {
            DisplayName = "Sign in";
        }

        /// <summary>Starts the interactive sign-in and closes the box.</summary>
        public void Login()
        {
            IoC.Get<ILoginManager>().Login(true, CancellationToken.None);
            TryClose(true);
        }

        public void Close()
        {
            TryClose(false);
        }

        [Export(typeof(CreateGarsalinLoginBox))]
        private static GarsalinLoginViewModel create()
        {
            return new GarsalinLoginViewModel();
        }
    }
}
