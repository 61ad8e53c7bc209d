namespace Armonia.UI.Views.AccessManagerLogin
{
    using System.Windows;

    /// <summary>
    /// View of the access-manager login screen. A password box cannot be bound, so its text is
    /// handed to the view model on each change.
    /// </summary>
    public partial class AccessManagerLogin
    {
        public AccessManagerLogin()
        {
            InitializeComponent();
        }

        private void onPasswordChanged(object sender, RoutedEventArgs e)
        {
            ((ViewModels.AccessManagerLogin.AccessManagerLogin)DataContext).Password = PasswordBox.Password;
        }
    }
}
