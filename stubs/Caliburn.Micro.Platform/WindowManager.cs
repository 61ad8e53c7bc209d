// Stand-in for Caliburn.Micro's WPF platform WindowManager: creates the view of a view model and shows it.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Caliburn.Micro
{
    /// <summary>Creates windows, popups and pages for view models.</summary>
    public class WindowManager : IWindowManager
    {
        /// <inheritdoc />
        public virtual bool? ShowDialog(object rootModel, object context = null)
        {
            return CreateWindow(rootModel, true, context).ShowDialog();
        }

        /// <inheritdoc />
        public virtual void ShowWindow(object rootModel, object context = null)
        {
            CreateWindow(rootModel, false, context).Show();
        }

        /// <inheritdoc />
        public virtual void ShowPopup(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            var popup = CreatePopup(rootModel, settings);
            if (settings != null)
            {
                foreach (var setting in settings)
                    popup.GetType().GetProperty(setting.Key)?.SetValue(popup, setting.Value);
            }
            popup.IsOpen = true;
        }

        /// <summary>
        /// Locates and binds the view, wraps it in a window when it is not one, activates the view model, lets a
        /// guarding view model refuse the closing, and deactivates (closes) it when the window closes.
        /// </summary>
        protected virtual Window CreateWindow(object rootModel, bool isDialog, object context)
        {
            var view = ViewLocator.LocateForModel(rootModel, null, context);
            var window = EnsureWindow(rootModel, view, isDialog);
            ViewModelBinder.Bind(rootModel, view, context);

            if (rootModel is IHaveDisplayName && BindingOperations.GetBinding(window, Window.TitleProperty) == null)
                window.SetBinding(Window.TitleProperty, new Binding(nameof(IHaveDisplayName.DisplayName)) { Source = rootModel, Mode = BindingMode.TwoWay });

            ScreenExtensions.TryActivateAsync(rootModel);
            if (rootModel is IGuardClose guard)
            {
                // The view model is asked once. An answer given at once decides this closing (the dialog result
                // stays); a later answer cancels it, and the window is closed again when the view model agrees.
                var approved = false;
                window.Closing += async (s, e) =>
                {
                    if (e.Cancel)
                        return;
                    if (approved)
                    {
                        approved = false;
                        return;
                    }
                    var canClose = guard.CanCloseAsync(CancellationToken.None);
                    if (canClose.IsCompleted)
                    {
                        e.Cancel = !canClose.GetAwaiter().GetResult();
                        return;
                    }
                    var dialogResult = window.DialogResult;
                    e.Cancel = true;
                    if (!await canClose)
                        return;
                    approved = true;
                    if (dialogResult == null)
                        window.Close();
                    else
                        window.DialogResult = dialogResult;
                };
            }
            window.Closed += (s, e) => ScreenExtensions.TryDeactivateAsync(rootModel, true);
            return window;
        }

        /// <summary>Puts the view in a window owned by the active window, unless it is a window already.</summary>
        protected virtual Window EnsureWindow(object model, object view, bool isDialog)
        {
            if (!(view is Window window))
            {
                window = new Window { Content = view, SizeToContent = SizeToContent.WidthAndHeight };
                var owner = InferOwnerOf(window);
                if (owner != null)
                {
                    window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    window.Owner = owner;
                }
                else
                {
                    window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }
            }
            else if (isDialog && window.Owner == null)
            {
                var owner = InferOwnerOf(window);
                if (owner != null && !ReferenceEquals(owner, window))
                    window.Owner = owner;
            }
            return window;
        }

        /// <summary>The active window of the application, or its main window.</summary>
        protected virtual Window InferOwnerOf(Window window)
        {
            var application = Application.Current;
            if (application == null)
                return null;
            var active = application.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive) ?? application.MainWindow;
            return ReferenceEquals(active, window) ? null : active;
        }

        /// <summary>Creates a popup holding the bound view of the model.</summary>
        protected virtual Popup CreatePopup(object rootModel, IDictionary<string, object> settings)
        {
            var view = ViewLocator.LocateForModel(rootModel, null, null);
            ViewModelBinder.Bind(rootModel, view, null);
            var popup = new Popup { Child = view, Placement = PlacementMode.MousePoint, AllowsTransparency = true, StaysOpen = false };
            ScreenExtensions.TryActivateAsync(rootModel);
            popup.Closed += (s, e) => ScreenExtensions.TryDeactivateAsync(rootModel, true);
            return popup;
        }

        /// <summary>Creates a page holding the bound view of the model.</summary>
        public virtual Page CreatePage(object rootModel, object context)
        {
            var view = ViewLocator.LocateForModel(rootModel, null, context);
            var page = view as Page ?? new Page { Content = view };
            ViewModelBinder.Bind(rootModel, view, context);
            if (rootModel is IHaveDisplayName)
                page.SetBinding(Page.TitleProperty, new Binding(nameof(IHaveDisplayName.DisplayName)) { Source = rootModel, Mode = BindingMode.TwoWay });
            ScreenExtensions.TryActivateAsync(rootModel);
            page.Unloaded += (s, e) => ScreenExtensions.TryDeactivateAsync(rootModel, true);
            return page;
        }
    }
}
