/*
 * Exports an access manager login view model through MEF and hands its constructor dependencies
 * straight to the shared login base class. It also exports a static factory delegate so other code
 * can obtain the login box through the IoC container instead of constructing it.
 */
using System.ComponentModel.Composition;
using Armonia.Model;
using GarsalinSDK.Audio.Projects.Interfaces;
using GarsalinSDK.Diagnostics;
using GarsalinSDK.MVVM.Windows;
using Armonia.UI;
using Armonia.UI.AccessManagerLogin;
using Armonia.UI.ViewModels.AccessManagerLogin;
using Caliburn.Micro;

namespace Armonia.AccessManagerLogin
{
    [Export(typeof(IAccessManagerLogin))]
    public class ViewModel : UI.ViewModels.AccessManagerLogin.AccessManagerLogin
    {
        /// <summary>
        /// Only the constructor sets this conductor; it is a sequential localizable conductor for
        /// dialogs shown by this login view model.
        /// </summary>
        public IConductor DialogsConductor
        {
            get; private set;
        }

        [ImportingConstructor]
        public ViewModel(Host host, IAudioSystemManagementService managementService, ShowMessageBox showMessageBoxCallback)
            : base(host, managementService, showMessageBoxCallback)
        {
            // Constructor initializers run first, so the base class receives host before this null
            // check runs.
            Argument.NotNull(host, "host");

            DialogsConductor = new LocalizableConductor<object>.Collection.Sequential();
        }
     
        /// <summary>
        /// Exported as the CreateAccessManagerLoginBox delegate; each call returns whatever the
        /// container currently resolves for IAccessManagerLogin.
        /// </summary>
        [Export(typeof(CreateAccessManagerLoginBox))]
        private static IAccessManagerLoginBox createAccessManagerLoginBox()
        {
           return IoC.Get<IAccessManagerLogin>();
        }
    }
}
