/*
 * Shows the current project's name in a share box: SetStart reads it from the project-info
 * service, so it must be called before the box is shown, and Close shuts the box with a false
 * dialog result.
 */
namespace Armonia.UI.ShareProject
{
    using System.ComponentModel.Composition;
    using Armonia.UI.ViewModels;
    using Caliburn.Micro;
    using GarsalinSDK.Audio.Projects.Interfaces;

    /// <summary>
    /// Box that shares the current cloud project.
    /// </summary>
    public class ShareProjectViewModel : ArmoniaScreen
    {
        private string m_projectName;

        public ShareProjectViewModel()
        {
            DisplayName = "Share project";
        }

        /// <summary>Name of the project shared.</summary>
        public string ProjectName
        {
            get => m_projectName;
            private set { m_projectName = value; NotifyOfPropertyChange(() => ProjectName); }
        }

        /// <summary>Prepares the box before it is shown.</summary>
        public void SetStart()
        {
            ProjectName = IoC.Get<IProvideProjectInfos>().ProjectName;
        }

        public void Close()
        {
            TryClose(false);
        }

        /// <summary>
        /// Exported under the delegate type, so each call of the imported delegate builds a new
        /// box.
        /// </summary>
        [Export(typeof(CreateShareProjectBox))]
        private static ShareProjectViewModel create()
        {
            return new ShareProjectViewModel();
        }
    }
}
