namespace Armonia.UI
{
    using Armonia.UI.GarsalinLogin;

    /// <summary>
    /// Creates the vendor account login box.
    /// </summary>
    public delegate GarsalinLoginViewModel CreateGarsalinLoginBox();
}
