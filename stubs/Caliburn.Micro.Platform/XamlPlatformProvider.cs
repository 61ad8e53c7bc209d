// Stand-in for Caliburn.Micro's WPF platform provider: UI-thread marshalling and view load/close hooks.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Caliburn.Micro
{
    /// <summary>Runs work on the WPF dispatcher and closes windows for closed view models.</summary>
    public class XamlPlatformProvider : IPlatformProvider
    {
        private readonly Dispatcher m_dispatcher = Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;

        /// <inheritdoc />
        public virtual bool InDesignMode => false;

        /// <inheritdoc />
        public virtual bool PropertyChangeNotificationsOnUIThread => true;

        /// <inheritdoc />
        public virtual void BeginOnUIThread(Action action) => m_dispatcher.BeginInvoke(action);

        /// <inheritdoc />
        public virtual Task OnUIThreadAsync(Func<Task> action) => m_dispatcher.InvokeAsync(action).Task.Unwrap();

        /// <inheritdoc />
        public virtual void OnUIThread(Action action)
        {
            if (m_dispatcher.CheckAccess())
                action();
            else
                m_dispatcher.Invoke(action);
        }

        /// <inheritdoc />
        public virtual object GetFirstNonGeneratedView(object view) => view;

        /// <inheritdoc />
        public virtual void ExecuteOnFirstLoad(object view, Action<object> handler)
        {
            if (!(view is FrameworkElement element))
                return;
            if (element.IsLoaded)
            {
                handler(element);
                return;
            }
            RoutedEventHandler loaded = null;
            loaded = (s, e) =>
            {
                element.Loaded -= loaded;
                handler(element);
            };
            element.Loaded += loaded;
        }

        /// <inheritdoc />
        public virtual void ExecuteOnLayoutUpdated(object view, Action<object> handler)
        {
            if (!(view is FrameworkElement element))
                return;
            EventHandler updated = null;
            updated = (s, e) =>
            {
                element.LayoutUpdated -= updated;
                handler(element);
            };
            element.LayoutUpdated += updated;
        }

        /// <summary>
        /// A child of a conductor is closed by its conductor; otherwise the window holding the view is closed (with the
        /// dialog result when it is shown modally), on the window's thread.
        /// </summary>
        public virtual Func<System.Threading.CancellationToken, Task> GetViewCloseAction(object viewModel, ICollection<object> views, bool? dialogResult)
        {
            if (viewModel is IChild child && child.Parent is IConductor conductor)
                return token => conductor.DeactivateItemAsync(viewModel, true, token);

            // Unlike Caliburn.Micro, which closes a view through the view's own Close method or
            // sets its IsOpen property to false, this stub only closes the window that holds a
            // view, so a view shown in a popup stays open here.
            return token =>
            {
                foreach (var view in views)
                {
                    if (!(view is DependencyObject element))
                        continue;
                    var closed = element.Dispatcher.Invoke(() =>
                    {
                        var window = element as Window ?? Window.GetWindow(element);
                        if (window == null)
                            return false;
                        if (dialogResult != null && window.IsVisible && System.Windows.Interop.ComponentDispatcher.IsThreadModal)
                            window.DialogResult = dialogResult;
                        else
                            window.Close();
                        return true;
                    });
                    if (closed)
                        break;
                }
                return Task.CompletedTask;
            };
        }
    }
}
