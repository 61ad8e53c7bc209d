namespace Armonia.UI.ViewModels.About
{
    using GarsalinSDK.Interfaces;

    /// <summary>
    /// The about box: name, version and copyright of the application.
    /// </summary>
    public class AboutBox : ArmoniaScreen
    {
        public AboutBox(IApplicationInfo info)
        {
            Info = info;
            DisplayName = info.Name;
        }

        /// <summary>The application described.</summary>
        public IApplicationInfo Info { get; }
    }
}
