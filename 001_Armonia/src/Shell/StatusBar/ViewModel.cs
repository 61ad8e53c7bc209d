/*
 * Builds the status bar from one group that holds the eleven status items. Each item is resolved
 * from IoC by its concrete exported type when this view model is constructed.
 */
namespace Armonia.Shell.StatusBar
{
    using System;
    using System.ComponentModel.Composition;
    using Armonia.UI.StatusBar;
    using Armonia.UI.ViewModels.StatusBar;
    using CurrentWindowToolsStatus;
    using DesynchAction;
    using DownloadStatus;
    using MessageStatus;
    using SpeakerMateStatus;

    [Export(typeof(IStatusBar))]
    public class ViewModel : StatusBar
    {
        /// <summary>
        /// The constructor takes no parameters, so the items are pulled from IoC inside it rather
        /// than injected.
        /// </summary>
        [ImportingConstructor]
        public ViewModel()
            : base(new Guid("6FF5FEEF-53AE-4C21-8D9F-32D8FB800E7F"))
        {
            // Items are added in a fixed order that differs from their own Priority values; for
            // example, the language item comes last here but has priority 1. Each item also sets
            // its own dock side.
            var group = new StatusBarItemGroup();
            group.Items.Add(Caliburn.Micro.IoC.Get<MessageStatus.ViewModel>());
            group.Items.Add(Caliburn.Micro.IoC.Get<CurrentWindowToolsStatus.ViewModel>());
            group.Items.Add(Caliburn.Micro.IoC.Get<DownloadStatus.ViewModel>());
            group.Items.Add(Caliburn.Micro.IoC.Get<SaveStatus.ViewModel>());
            group.Items.Add(Caliburn.Micro.IoC.Get<DesynchAction.ViewModel>());
            group.Items.Add(Caliburn.Micro.IoC.Get<AppLockStatus.ViewModel>());
            group.Items.Add(Caliburn.Micro.IoC.Get<LoginStatus.ViewModel>());
            group.Items.Add(Caliburn.Micro.IoC.Get<SpeakerMateStatus.ViewModel>());
            group.Items.Add(Caliburn.Micro.IoC.Get<OnlineStatus.ViewModel>());
            group.Items.Add(Caliburn.Micro.IoC.Get<OptionsStatus.ViewModel>());
            group.Items.Add(Caliburn.Micro.IoC.Get<LanguageStatus.ViewModel>());
            Groups.Add(group);
        }
    }
}
