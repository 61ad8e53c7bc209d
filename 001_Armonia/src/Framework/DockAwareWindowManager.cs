/*
 * Extends the SDK window manager for the application shell. Every window, popup and page it
 * creates has its font family tied to the shared FontKeys.FontFamily resource. Modal dialogs and
 * shown windows switch on the shell's blur for the duration of the call. Each
 * IArmoniaWindowManager method resolves a factory delegate from IoC, builds the view model, primes
 * it with SetStart or Mode where needed, shows it through the base helpers and hands back its
 * Result. On non-Windows systems, path dialogs first try an Avalonia picker before falling back to
 * the base dialog.
 */
namespace Armonia.Framework
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;

    using Armonia.Common;
    using Armonia.UI;
    using Armonia.UI.ViewModels.Menu;
    using Armonia.UI.AcceptLicenseBox;
    using Armonia.UI.AccessManDepre;
    using Armonia.UI.AutoUpdateBox;
    using Armonia.UI.VersionsBox;
    using Armonia.UI.SavingProjBox;
    using Armonia.UI.TemplateBox;
    using Armonia.UI.Shell;

    using Caliburn.Micro;

    using GarsalinSDK.AutoUpdate.Interfaces;
    using GarsalinSDK.MVVM;
    using GarsalinSDK.MVVM.Interfaces;
    using GarsalinSDK.MVVM.Windows;
    using GarsalinSDK.MVVM.Windows.Interfaces;
    using GarsalinSDK.MVVM.Windows.MessageBoxes;
    using GarsalinSDK.MVVM.SelectPathDialog;
    using GarsalinSDK.Windows.Input;

    #endregion Using Directives

    /*===================================================================================================*/

    [Export(typeof(IWindowManager))]
    [Export(typeof(IWindowManagerEx))]
    [Export(typeof (IArmoniaWindowManager))]
    public class DockAwareWindowManager : WindowManagerEx, IArmoniaWindowManager
    {
        /// <summary>
        /// Sets the font through a resource reference rather than a fixed value, so replacing the
        /// FontKeys.FontFamily resource later also updates windows that are already open.
        /// </summary>
        protected override Window CreateWindow(object viewModel, bool isDialog, object context)
        {
            Window window = base.CreateWindow(viewModel, isDialog, context);

            window.SetResourceReference(TextElement.FontFamilyProperty, FontKeys.FontFamily);
            window.SetResourceReference(Control.FontFamilyProperty, FontKeys.FontFamily);

            return window;
        }

        /// <summary>
        /// Applies the same font resource reference as CreateWindow to popups, such as the context
        /// menus that ContextMenuService shows through ShowPopup.
        /// </summary>
        protected override Popup CreatePopup(object rootModel, IDictionary<string, object> settings)
        {
            Popup popup = base.CreatePopup(rootModel, settings);
            popup.SetResourceReference(TextElement.FontFamilyProperty, FontKeys.FontFamily);
            popup.SetResourceReference(Control.FontFamilyProperty, FontKeys.FontFamily);

            return popup;
        }

        public override Page CreatePage(object viewModel, object context)
        {
            Page page = base.CreatePage(viewModel, context);

            page.SetResourceReference(TextElement.FontFamilyProperty, FontKeys.FontFamily);
            page.SetResourceReference(Control.FontFamilyProperty, FontKeys.FontFamily);

            return page;
        }

        /// <summary>
        /// MEF composes the manager through this parameterless constructor; the class is exported
        /// as IWindowManager, IWindowManagerEx and IArmoniaWindowManager.
        /// </summary>
        [ImportingConstructor]
        public DockAwareWindowManager()
        {
        }

        /// <summary>
        /// Blur is switched on before the modal window opens. The finally block switches it off
        /// again even when the base call throws, so the shell is not left dimmed.
        /// </summary>
        protected override void ShowWindowDialog(Window window)
        {
            IoC.Get<IShell>().ShowBlur = true;

            try
            {
                base.ShowWindowDialog(window);
            }
            finally
            {
                IoC.Get<IShell>().ShowBlur = false;
            }
        }

        #region Implementation of IArmoniaWindowManager

        /// <summary>
        /// The box is shown through ShowViewFromViewModel with no root model or context, and Result
        /// is read from the same view model instance once that call returns.
        /// </summary>
        public AutoUpdateMessageBoxResult ShowAutoUpdateMessageBox(IEnumerable<IVersionDetails> versions)
        {
            var autoUpdateBox = IoC.Get<CreateAutoUpdateMessageBox>()(versions);
            ShowViewFromViewModel(null, autoUpdateBox, null, null, true);
            return autoUpdateBox.Result;
        }

        public void ShowDesynchWindow(object rootViewModel, IAdvancedWindow viewModel, Action<IAdvancedWindow>? callback, object? context)
        {
            ShowWindowFromViewModel(rootViewModel, viewModel, callback, context, true);
        }

        /// <summary>
        /// Shows a message box to the user for sync results
        /// </summary>
        /// <param name="rootViewModel">The root model used for retrieving the view to display.</param>
        /// <param name="viewModel">The view model whose view should be shown.</param>
        /// <param name="callback">A callback that will be invoked with the view.</param>
        /// <param name="context">An abject containing context, such as the target view, or data associated with the view model.</param>
        public void ShowDesyncMessageBox(object rootViewModel, IAdvancedMessageBox viewModel, Action<IAdvancedMessageBox>? callback, object? context)
        {
            ShowWindowFromViewModel(rootViewModel, viewModel, callback, context, true);
        }
        
        /// <summary>
        /// On non-Windows systems the Avalonia picker is tried first, and a null result from it
        /// falls through to the base dialog; on Windows only the base dialog is used.
        /// </summary>
        protected override SelectedPathDialogResult? ShowPathDialog(object rootViewModel, SelectPathDialogOptions options, object? context) {
            if (!OperatingSystem.IsWindows()) {
                var avaloniaResult = ShowAvaloniaPathPicker(rootViewModel, options, context);
                if (avaloniaResult != null) {
                    return avaloniaResult;
                }
            }

            return base.ShowPathDialog(rootViewModel, options, context);
        }

        /// <summary>
        /// Runs the picker on the UI thread and carries its result out through the captured local;
        /// Caliburn's Execute.OnUIThread waits for the action, so the result is set by the time it
        /// is returned. The cursor is forced to an arrow while the picker runs and is restored when
        /// the handle is disposed.
        /// </summary>
        private SelectedPathDialogResult? ShowAvaloniaPathPicker(object rootViewModel, SelectPathDialogOptions options, object? context) {
            SelectedPathDialogResult? result = null;
            Execute.OnUIThread(() => {
                using (CursorHandler.SetCursor(System.Windows.Input.Cursors.Arrow)) {
                    result = AvaloniaPathPicker.ShowDialog(this.GetDialogParent(rootViewModel, context), options);
                }
            });
            return result;
        }

        public AcceptLicenseBoxReturn ShowAcceptNewLicenseBox()
        {
            var acceptLicenseBox = IoC.Get<CreateAcceptNewLicenseBox>()();
            ShowWindowFromViewModel(acceptLicenseBox, null, null, true);
            return acceptLicenseBox.Result;
        }
        public AccessManagerDeprecatedReturn ShowAccessManagerDeprecatedWarning()
        {
            var accessManagerDeprecBox = IoC.Get<CreateAccessManagerDeprecatedBox>()();
            ShowWindowFromViewModel(accessManagerDeprecBox, null, null, true);
            return accessManagerDeprecBox.Result;
        }
        public void ShowAccessManagerLoginBox()
        {
            var accessMngrLgnBox = IoC.Get<CreateAccessManagerLoginBox>()();
            ShowWindowFromViewModel(accessMngrLgnBox, null, null, true);
        }

        /// <summary>
        /// Convenience overload that builds the desync window from the item and optional title,
        /// then shows it through the overload above with no callback or context.
        /// </summary>
        public void ShowDesynchWindow(object rootViewModel, object item, string title = null)
        {
            IAdvancedWindow wndDSInfo = IoC.Get<CreateDesynchWindow>()(item, title);
            ShowDesynchWindow(rootViewModel, wndDSInfo, null, null);
        }

        /// <summary>
        /// Mode is assigned before showing, so the view model already holds the requested mode when
        /// its view is created.
        /// </summary>
        public void ShowOfflineObjectsFinder(Armonia.UI.OfflineObjFinder.OfflineObjFinderMode mode)
        {
            var offlineObjFinder = IoC.Get<CreateOfflineObjectFinder>()();
            offlineObjFinder.Mode = mode;
            ShowWindowFromViewModel(offlineObjFinder, null, null, true);
        }
        public void ShowGarsalinLoginBox()
        {
            var loginBox = IoC.Get<CreateGarsalinLoginBox>()();
            ShowWindowFromViewModel(loginBox, null, null, true);
        }

        /// <summary>
        /// The browse flag reaches the box through SetStart before it is shown, and Result is read
        /// back after the show call returns.
        /// </summary>
        public ProjectVersionsBoxReturn ShowProjectVersionsBox(bool browse = false)
        {
            var projVerBox = IoC.Get<CreateProjectVersionsBox>()();
            projVerBox.SetStart(browse);
            ShowWindowFromViewModel(projVerBox, null, null, true);
            return projVerBox.Result;
        }

        /// <summary>
        /// isMoveToCloud and saveAsync reach the box through SetStart before it is shown; saveAsync
        /// defaults to true.
        /// </summary>
        public SavingProjectBoxReturn ShowSavingProjectBox(bool isMoveToCloud, bool saveAsync = true)
        {
            var savingPrjBox = IoC.Get<CreateSavingProjectBox>()();
            savingPrjBox.SetStart(isMoveToCloud, saveAsync);
            ShowWindowFromViewModel(savingPrjBox, null, null, true);
            return savingPrjBox.Result;
        }

        public void ShowShareProjectBox()
        {
            var shareBox = IoC.Get<CreateShareProjectBox>()();
            shareBox.SetStart();
            ShowWindowFromViewModel(shareBox, null, null, true);
        }

        /// <summary>
        /// Opens on the recent-templates tab unless another tab is passed.
        /// </summary>
        public TemplateRecentBoxReturn ShowTemplateRecentBox(TemplateRecentBoxTab tab = TemplateRecentBoxTab.RecentTemplatesTab)
        {
            var recentBox = IoC.Get<CreateTemplateRecentBox>()();
            recentBox.SetStart(tab);
            ShowWindowFromViewModel(recentBox, null, null, true);
            return recentBox.Result;
        }

        #endregion Implementation of IArmoniaWindowManager

        /// <summary>
        /// Uses the same blur bracket as ShowWindowDialog; the base result (true, false or null) is
        /// returned after finally has cleared the blur.
        /// </summary>
        public override bool? ShowDialog(object rootModel, object context = null)
        {
            IoC.Get<IShell>().ShowBlur = true;

            try
            {
                return base.ShowDialog(rootModel, context);
            }
            finally
            {
                IoC.Get<IShell>().ShowBlur = false;
            }
        }

        #region IWindowManager

        /// <summary>
        /// Wraps the base call in the same blur on/off pair, so the blur is cleared as soon as the
        /// base call returns.
        /// </summary>
        public override void ShowWindow(object rootModel, object context = null)
        {
            IoC.Get<IShell>().ShowBlur = true;

            try
            {

                base.ShowWindow(rootModel, context);
            }
            finally
            {
                IoC.Get<IShell>().ShowBlur = false;
            }
        }

        #endregion

    }
}
