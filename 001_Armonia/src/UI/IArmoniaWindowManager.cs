namespace Armonia.UI
{
    #region Using Directives

    using System.Collections.Generic;
    using Armonia.UI.AcceptLicenseBox;
    using Armonia.UI.AutoUpdateBox;
    using Armonia.UI.SavingProjBox;
    using Armonia.UI.TemplateBox;
    using Armonia.UI.VersionsBox;
    using GarsalinSDK.AutoUpdate.Interfaces;

    #endregion Using Directives

    /// <summary>
    /// The program's window manager: the SDK window manager plus the program's own modal boxes.
    /// Every Show...Box method returns only once the box has been closed.
    /// </summary>
    public interface IArmoniaWindowManager
    {
        /// <summary>Shows the new-version box and returns the user's choice.</summary>
        AutoUpdateMessageBoxResult ShowAutoUpdateMessageBox(IEnumerable<IVersionDetails> versions);

        /// <summary>Shows the desynchronization window for <paramref name="item"/>.</summary>
        void ShowDesynchWindow(object rootViewModel, object item, string title = null);

        /// <summary>Asks the user to accept a changed licence.</summary>
        AcceptLicenseBoxReturn ShowAcceptNewLicenseBox();

        /// <summary>Shows the access-manager login box.</summary>
        void ShowAccessManagerLoginBox();

        /// <summary>
        /// Shows the versions of the current cloud project; with <paramref name="browse"/> true,
        /// browses the project's auto-saves instead.
        /// </summary>
        ProjectVersionsBoxReturn ShowProjectVersionsBox(bool browse = false);

        /// <summary>Shows the box that saves the current project.</summary>
        SavingProjectBoxReturn ShowSavingProjectBox(bool isMoveToCloud, bool async = true);

        /// <summary>Shows the box that shares the current cloud project.</summary>
        void ShowShareProjectBox();

        /// <summary>Shows the template and recent projects box.</summary>
        TemplateRecentBoxReturn ShowTemplateRecentBox(TemplateRecentBoxTab tab = TemplateRecentBoxTab.RecentTemplatesTab);
    }
}
