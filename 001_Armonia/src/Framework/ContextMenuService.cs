#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using Armonia.UI.ContextMenu;
using Armonia.UI.Menu;
using Armonia.UI.ViewModels.Menu;

using Caliburn.Micro;

using GarsalinSDK.MVVM.Windows.Extensions;
using GarsalinSDK.MVVM.Windows.Interfaces;

#endregion // Using Directives

/*===================================================================================================*/

namespace Armonia.Framework
{
    /// <summary>
    /// Serves as a base implementation of the <see cref="IContextMenuService" /> interface.
    /// </summary>
    [Export(typeof(IContextMenuService))]
    public class ContextMenuService : IContextMenuService
    {
        #region Implementation Fields -------------------------------------------------------------

        /// <summary>
        /// Holds the <see cref="ILog" /> associated to this class.
        /// </summary>
        protected static readonly ILog Log = LogManager.GetLog(typeof(IContextMenuService));

        private readonly IWindowManagerEx m_WindowManager;

        #endregion // Implementation Fields

        #region Setup Actions ---------------------------------------------------------------------

        /// <summary>
        /// A collection of action to use for binding <see cref="IContextMenuServiceAware.Service" /> to <see cref="IContextMenuServiceAware" /> instances.
        /// </summary>
        public static Action<object, System.Windows.DependencyObject, object> Bind = (viewModel, view, context) =>
        {
            // Only view models that provide their own menu get a listener; anything else passes
            // through Caliburn's binding untouched.
            if (!(viewModel is IHaveContextMenu haveContextMenu))
                return;

            // A per-view-model service wins over the shared container export, so a view model can
            // route its menus through a different service.
            IContextMenuService contextMenuService =
                viewModel is IContextMenuServiceAware contextMenuServiceAware && contextMenuServiceAware.Service != null
                    ? contextMenuServiceAware.Service
                    : IoC.Get<IContextMenuService>();

            contextMenuService.Bind(haveContextMenu, view, context);
        };

        /// <summary>
        /// Registers <see cref="ViewModelBinder.Bind" />, injecting a call to <see cref="IContextMenuServiceAware" />.
        /// </summary>
        public static void InitializeWithViewModelBinder()
        {
            ViewModelBinder.Bind += Bind;
        }

        #endregion // Setup Actions

        #region Events ----------------------------------------------------------------------------

        /// <summary>
        /// Occurs when a context menu is created
        /// </summary>
        public event EventHandler<ContextMenuEventArgs>? ContextMenuCreated;

        /// <summary>
        /// Occurs when a context menu is activated
        /// </summary>
        public event EventHandler<ContextMenuEventArgs>? ContextMenuActivated;

        /// <summary>
        /// Occurs when a context menu is deactivated (i.e. closed)
        /// </summary>
        public event EventHandler<ContextMenuDeactivatedEventArgs>? ContextMenuDeactivated;

        #endregion // Events

        #region Constructors ----------------------------------------------------------------------

        /// <summary>
        /// Initializes new instance of the <see cref="ContextMenuService" /> class.
        /// </summary>
        [ImportingConstructor]
        public ContextMenuService(IWindowManagerEx windowManager)
        {
            if (windowManager == null)
                throw new ArgumentNullException(nameof(windowManager));

            m_WindowManager = windowManager;
        }

        #endregion // Constructors

        #region Protected Methods -----------------------------------------------------------------

        void IContextMenuService.Bind(IHaveContextMenu provider, object view, object context)
        {
            OnBind(provider, view, context);
        }

        /// <summary>
        /// Shows the context menu of the specified provider, placed on the provider's view (if any).
        /// </summary>
        /// <param name="provider">The provider of the context menu</param>
        /// <param name="context">An optional context used to obtain the context menu</param>
        public void ShowContextMenu(IHaveContextMenu provider, object? context = null)
        {
            if (provider == null)
                throw new ArgumentNullException(nameof(provider));

            object? view = null;
            if (provider is IViewAware viewAware)
                view = viewAware.GetView(context);

            // A provider that is not view-aware passes a null view, and the popup is then shown
            // without a placement target.
            ShowContextMenu(provider, view!, context);
        }

        /// <summary>
        /// Called when the associated view (if any) is required to be updated with a shared context menu.
        /// </summary>
        /// <param name="provider">The inspected object.</param>
        /// <param name="view">The associated view (if any) accepting the shared context menu.</param>
        /// <param name="context">The context menu's context.</param>
        protected virtual void OnBind(IHaveContextMenu provider, object view, object context)
        {
            // The listener is not stored anywhere; it stays alive only through the event handler
            // it attaches to the view.
            new ContextMenuOpeningListener(this, provider, view, context);
        }

        /// <summary>
        /// Creates, prepares, subscribes and shows a context menu for a <see cref="IHaveContextMenu" /> instance.
        /// </summary>
        /// <param name="provider">The provider of the context menu</param>
        /// <param name="parentView">The context menu's belonging view</param>
        /// <param name="context">An optional context used to obtain the context menu</param>
        private void ShowContextMenu(IHaveContextMenu provider, object parentView, object? context = null)
        {
            // The placement setting is only added when there is a parent view, so a null view
            // yields no settings dictionary at all.
            m_WindowManager.ShowPopup(
                CreateContextMenu(provider, context),
                context,
                parentView is null ? null : new Dictionary<string, object> { { "PlacementTarget", parentView } });
        }

        /// <summary>
        /// Creates and prepares the specified provider's context menu.
        /// </summary>
        /// <param name="provider">The provider of the context menu</param>
        /// <param name="context">An optional context used for specifying the menu's associated context</param>
        /// <returns>
        /// A prepared context menu.
        /// </returns>
        protected virtual IContextMenu CreateContextMenu(IHaveContextMenu provider, object context)
        {
            IContextMenu contextMenu = provider.CreateContextMenu(context);
            if (contextMenu != null)
            {
                // Parent must be set before the activation handlers run, because they cast Parent
                // back to the provider.
                contextMenu.Parent = provider;
                EventHandler<ActivationEventArgs> activated = (s, e) =>
                {
                    IContextMenu menu = (IContextMenu)s;
                    OnContextMenuActivated(new ContextMenuEventArgs((IHaveContextMenu)menu.Parent!, menu, context));
                };

                contextMenu.Activated += activated;

                // The handler is declared first and assigned afterwards so the lambda can refer to
                // itself when unsubscribing.
                EventHandler<DeactivationEventArgs> deactivated = null!;
                deactivated = (s, e) =>
                {
                    IContextMenu menu = (IContextMenu)s;
                    OnContextMenuDeactivated(new ContextMenuDeactivatedEventArgs((IHaveContextMenu)menu.Parent!, menu, context, e.WasClosed));

                    // Both handlers stay attached across deactivations that only hide the menu;
                    // they are removed only once the menu reports it was closed, so a reopened
                    // menu still raises events.
                    if (e.WasClosed)
                    {
                        menu.Activated -= activated;
                        menu.Deactivated -= deactivated;
                    }
                };

                contextMenu.Deactivated += deactivated;

                // Shared items are gathered by walking up the parent chain. Each parent that
                // returns items adds a separator (only when the menu already has items) and then
                // those items. The walk stops after the first parent that breaks sharing, and that
                // parent's own items are still included.
                if (contextMenu.AcceptsSharedItems && provider is IChild providerChild)
                {
                    // Apply the shared menu items
                    // Find the first Parent which implements "IHaveSharedContextMenuItems"
                    // and "BreaksContextMenuItemsSharing == true". The menu items are taken
                    // from every Parent prior that point.
                    IEnumerable<IHaveSharedContextMenuItems> sharedMenuItems = providerChild.FindUp<IHaveSharedContextMenuItems>();
                    foreach (IHaveSharedContextMenuItems sharedMenuItem in sharedMenuItems)
                    {
                        IEnumerable<IMenuItem> parentMenuItems = sharedMenuItem.CreateSharedContextMenuItems(context);
                        if (parentMenuItems != null && parentMenuItems.Any())
                        {
                            if (contextMenu.Items.Count > 0)
                            {
                                // Add a separator in between
                                contextMenu.Items.Add(new Separator());
                            }

                            foreach (IMenuItem menuItem in parentMenuItems)
                                contextMenu.Items.Add(menuItem);
                        }

                        if (sharedMenuItem.BreaksContextMenuItemsSharing)
                            break;
                    }
                }

                // Creation is raised only after the shared items are appended, so handlers see the
                // complete menu; a null menu raises nothing and is returned as is.
                OnContextMenuCreated(new ContextMenuEventArgs(provider, contextMenu, context));
            }

            return contextMenu;
        }

        /// <summary>
        /// Handles the <see cref="ContextMenuActivated" /> event and invokes any handler
        /// registered with the event.
        /// By default, the event is handled multiple times outside of this method.
        /// </summary>
        /// <param name="args">Arguments for the event.</param>
        protected virtual void OnContextMenuActivated(ContextMenuEventArgs args)
        {
            ContextMenuActivated?.Invoke(this, args);
        }

        /// <summary>
        /// Handles the <see cref="ContextMenuDeactivated" /> event and invokes any handler
        /// registered with the event.
        /// By default, the event is handled multiple times outside of this method.
        /// </summary>
        /// <param name="args">Arguments for the event.</param>
        protected virtual void OnContextMenuDeactivated(ContextMenuDeactivatedEventArgs args)
        {
            ContextMenuDeactivated?.Invoke(this, args);
        }

        /// <summary>
        /// Handles the <see cref="ContextMenuCreated" /> event and invokes any handler registered with the event.
        /// By default, the event is handled multiple times outside of this method.
        /// </summary>
        /// <param name="args">The arguments for the event.</param>
        protected virtual void OnContextMenuCreated(ContextMenuEventArgs args)
        {
            ContextMenuCreated?.Invoke(this, args);
        }

        #endregion // Protected Methods

        #region Helper Classes --------------------------------------------------------------------

        /// <summary>
        /// Attaches handler for viewmodel 'ContextMenuOpening' event
        /// </summary>
        private class ContextMenuOpeningListener
        {
            private readonly object? m_Context;
            /// <summary>
            /// Weak references keep the view's event subscription from holding the service and the
            /// provider alive.
            /// </summary>
            private readonly WeakReference<IHaveContextMenu> m_Provider;
            private readonly WeakReference<ContextMenuService> m_Service;

            public ContextMenuOpeningListener(ContextMenuService service, IHaveContextMenu provider, object view, object? context)
            {
                m_Service = new WeakReference<ContextMenuService>(service);
                m_Provider = new WeakReference<IHaveContextMenu>(provider);
                m_Context = context;

                switch (view)
                {
                    case System.Windows.FrameworkElement frameworkElement:
                        frameworkElement.ContextMenuOpening += OnContextMenuOpening;
                        break;
                    case System.Windows.FrameworkContentElement frameworkContentElement:
                        frameworkContentElement.ContextMenuOpening += OnContextMenuOpening;
                        break;
                    default:
                        // Views that are neither kind of framework element get no listener, so
                        // they never show a service-built menu.
                        LogManager.GetLog(typeof(ContextMenuService)).Warn("The view {0} associated to {1} is not supported by service {2}", view, provider, service);
                        break;
                }
            }

            private void OnContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
            {
                // Once either target has been collected, the listener unhooks itself the next time
                // the menu opens instead of showing anything.
                if (!m_Service.TryGetTarget(out ContextMenuService? service) || !m_Provider.TryGetTarget(out IHaveContextMenu? provider))
                {
                    switch (sender)
                    {
                        case System.Windows.FrameworkElement frameworkElement:
                            frameworkElement.ContextMenuOpening -= OnContextMenuOpening;
                            break;
                        case System.Windows.FrameworkContentElement frameworkContentElement:
                            frameworkContentElement.ContextMenuOpening -= OnContextMenuOpening;
                            break;
                        default:
                            throw new InvalidOperationException($"Unable to un-hook context menu opening event for {sender}");
                    }
                }
                else
                {
                    service!.ShowContextMenu(provider!, sender, m_Context);

                    // Marking the event handled stops WPF from opening the element's own
                    // ContextMenu as well.
                    e.Handled = true;
                }
            }
        }

        #endregion Helper Classes
    }
}
