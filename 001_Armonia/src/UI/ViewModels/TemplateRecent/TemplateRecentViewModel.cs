namespace Armonia.UI.ViewModels.TemplateRecent
{
    #region Using Directives

    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Linq;
    using Armonia.Model;
    using Armonia.UI.TemplateBox;
    using Caliburn.Micro;
    using GarsalinSDK.MVVM.Interfaces;

    #endregion Using Directives

    /// <summary>
    /// Box shown at start and on demand: the recent projects and the templates; opening one
    /// goes through the start-up open manager, which closes the box.
    /// </summary>
    [Export(typeof(ITemplateRecentBox))]
    public class TemplateRecentViewModel : ArmoniaScreen, ITemplateRecentBox
    {
        #region Fields

        private List<string> m_recents;
        private List<string> m_templates;
        private string m_selectedPath;
        private int m_selectedTabIndex;

        #endregion

        public TemplateRecentViewModel()
        {
            DisplayName = "ArmoniaPlus";
        }

        /// <summary>Paths of the recent projects, newest first.</summary>
        public List<string> Recents
        {
            get => m_recents;
            private set { m_recents = value; NotifyOfPropertyChange(() => Recents); }
        }

        /// <summary>Paths of the templates.</summary>
        public List<string> Templates
        {
            get => m_templates;
            private set { m_templates = value; NotifyOfPropertyChange(() => Templates); }
        }

        /// <summary>The recent project or template chosen.</summary>
        public string SelectedPath
        {
            get => m_selectedPath;
            set { m_selectedPath = value; NotifyOfPropertyChange(() => SelectedPath); }
        }

        /// <summary>The tab shown, in the order of <see cref="TemplateRecentBoxTab"/>.</summary>
        public int SelectedTabIndex
        {
            get => m_selectedTabIndex;
            set { m_selectedTabIndex = value; NotifyOfPropertyChange(() => SelectedTabIndex); }
        }

        public TemplateRecentBoxReturn Result { get; private set; }

        /// <summary>Fills the lists and selects the tab before the box is shown.</summary>
        public void SetStart(TemplateRecentBoxTab tab)
        {
            Result = TemplateRecentBoxReturn.Closed;
            SelectedTabIndex = (int)tab;
            Recents = IoC.Get<IRecentFileManager>().Paths.OrderByDescending(x => x.LastOpenedDateTime).Select(x => x.Path).ToList();
            var templatesDirectory = IoC.Get<IArmoniaHostApplication>().TemplatesDirectory;
            Templates = Directory.Exists(templatesDirectory) ? Directory.GetFiles(templatesDirectory, "*.pawtpl2").ToList() : new List<string>();
        }

        /// <summary>Opens the chosen recent project or template.</summary>
        public void Open()
        {
            if (string.IsNullOrEmpty(SelectedPath))
                return;

            Result = TemplateRecentBoxReturn.Opened;
            OpenOnStartupManager.TryOpenFile(SelectedPath, false);
        }

        /// <summary>Keeps the empty project.</summary>
        public void Close()
        {
            TryClose(false);
        }

        [Export(typeof(CreateTemplateRecentBox))]
        private static TemplateRecentViewModel create()
        {
            return (TemplateRecentViewModel)IoC.Get<ITemplateRecentBox>();
        }
    }
}
