// Stand-in for the vendor SDK's application bootstrapper (on the Caliburn.Micro platform stand-in and MEF).
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Reflection;
using System.Windows;
using Caliburn.Micro;
using GarsalinSDK.Diagnostics.Logging;
using LogManager = GarsalinSDK.Diagnostics.Logging.LogManager;
using GarsalinSDK.Interfaces;
using GarsalinSDK.MVVM.BaseHostApplication;
using GarsalinSDK.MVVM.Interfaces;
using GarsalinSDK.Plugins;
using GarsalinSDK.Windows;
using GarsalinSDK.Windows.InstanceAware;

namespace GarsalinSDK.MVVM.Windows
{
    /// <summary>
    /// Starts an application whose root view model is <typeparamref name="TShell" /> and whose host is
    /// <typeparamref name="THost" />. Creating it (from the application resources) configures everything at once:
    /// application information, log, host and MEF container behind <see cref="IoC" />. On the application start-up
    /// it starts the host, shows the splash screen (when there is one) and then the shell window.
    /// </summary>
    public abstract class Bootstrapper<TShell, THost> : BootstrapperBase where THost : GarsalinSDK.MVVM.BaseHostApplication.WithPlugins
    {
        private static Bootstrapper<TShell, THost> s_current;
        private AggregateCatalog m_catalog;
        private CompositionContainer m_container;

        /// <summary>Configures the application.</summary>
        protected Bootstrapper()
        {
            s_current = this;
            Initialize();
            if (Application.Current is InstanceAwareApplication application)
                application.StartupNextInstance += OnStartupNextInstance;
        }

        /// <summary>True when the running shutdown was asked as forceful (no question to the user).</summary>
        public static bool IsShutdownForceful { get; private set; }

        /// <summary>The application information.</summary>
        protected IApplicationInfo AppInfo { get; private set; }

        /// <summary>The application host.</summary>
        protected THost Host { get; private set; }

        /// <summary>
        /// Ends the application with the exit code; the host's exit runs on the application exit. A restart is
        /// allowed by <paramref name="canRestartApp" /> but not done by this stand-in.
        /// </summary>
        public static void Shutdown(int exitCode, bool isForceful = false, bool canRestartApp = false)
        {
            IsShutdownForceful = isForceful;
            var application = Application.Current;
            if (application == null)
            {
                s_current?.Host?.OnExit(exitCode, isForceful);
                Environment.Exit(exitCode);
                return;
            }
            application.Dispatcher.Invoke(() => application.Shutdown(exitCode));
        }

        /// <summary>Creates the application information first, then the runtime.</summary>
        protected override void StartRuntime()
        {
            AppInfo = InitializeAppInfo();
            InitializeRuntime();
        }

        /// <summary>Creates the application information.</summary>
        protected abstract IApplicationInfo InitializeAppInfo();

        /// <summary>Installs the log writer manager, then the platform, the assemblies, IoC and the container.</summary>
        protected virtual void InitializeRuntime()
        {
            LogManager.Configure((LogWriterManager)InitializeLogWriterManager());
            base.StartRuntime();
        }

        /// <summary>Creates the log writer manager.</summary>
        protected abstract ILogWriterManager InitializeLogWriterManager();

        /// <summary>Creates the host.</summary>
        protected abstract THost InitializeHost();

        /// <inheritdoc />
        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            return GetAssembliesForAssemblySource();
        }

        /// <summary>The assemblies of views, view models and MEF parts: the application's, the host's and the SDK's.</summary>
        protected virtual IEnumerable<Assembly> GetAssembliesForAssemblySource()
        {
            return new[] { GetType().Assembly, typeof(THost).Assembly, typeof(TShell).Assembly, typeof(Bootstrapper<TShell, THost>).Assembly }.Distinct();
        }

        /// <summary>Runs first in the configuration.</summary>
        protected virtual void BeforeConfigure()
        {
        }

        /// <summary>Runs before the host is created.</summary>
        protected virtual void BeforeHostInit()
        {
        }

        /// <summary>Runs after the host is created.</summary>
        protected virtual void AfterHostInit()
        {
        }

        /// <summary>Runs last in the configuration.</summary>
        protected virtual void AfterConfigure()
        {
        }

        /// <summary>
        /// Creates the host and the MEF container over the assembly source, composes the first batch, and then the
        /// batch whose values already need IoC.
        /// </summary>
        protected override void Configure()
        {
            BeforeConfigure();
            BeforeHostInit();
            Host = InitializeHost();
            AfterHostInit();

            m_catalog = new AggregateCatalog(AssemblySource.Instance.Select(x => new AssemblyCatalog(x)));
            m_container = new CompositionContainer(m_catalog);
            var batch = new CompositionBatch();
            ConfigureServiceProviderBatch(batch);
            m_container.Compose(batch);

            var dependantBatch = new CompositionBatch();
            ConfigureIoCDependantServiceProviderBatch(dependantBatch);
            m_container.Compose(dependantBatch);

            AfterConfigure();
        }

        /// <summary>
        /// Adds the container, the application information and the host (as itself and as
        /// <see cref="IHostApplication" />).
        /// </summary>
        protected virtual void ConfigureServiceProviderBatch(CompositionBatch batch)
        {
            batch.AddExportedValue(m_container);
            batch.AddExportedValue<IApplicationInfo>(AppInfo);
            batch.AddExportedValue<THost>(Host);
            batch.AddExportedValue<IHostApplication>(Host);
        }

        /// <summary>Adds the values whose creation already uses IoC.</summary>
        protected virtual void ConfigureIoCDependantServiceProviderBatch(CompositionBatch batch)
        {
        }

        /// <summary>The first export of the contract; a static method export is handed back as the delegate asked for.</summary>
        protected override object GetInstance(Type service, string key)
        {
            var contract = string.IsNullOrEmpty(key) ? AttributedModelServices.GetContractName(service) : key;
            var instance = m_container.GetExportedValues<object>(contract).FirstOrDefault();
            if (instance is ExportedDelegate exported && typeof(Delegate).IsAssignableFrom(service))
                instance = exported.CreateDelegate(service);
            return instance ?? throw new InvalidOperationException($"Could not locate any instances of contract {contract}.");
        }

        /// <inheritdoc />
        protected override IEnumerable<object> GetAllInstances(Type service)
        {
            return m_container.GetExportedValues<object>(AttributedModelServices.GetContractName(service));
        }

        /// <inheritdoc />
        protected override void BuildUp(object instance)
        {
            m_container.SatisfyImportsOnce(instance);
        }

        /// <inheritdoc />
        protected sealed override void OnStartup(object sender, StartupEventArgs e)
        {
            OnStartingUp(sender, e);
        }

        /// <summary>
        /// Starts the host, shows the splash screen and then the shell window; the application ends when the shell
        /// window closes.
        /// </summary>
        protected virtual void OnStartingUp(object sender, StartupEventArgs e)
        {
            var application = Application.Current;
            application.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            Host.Startup(e.Args);
            ShowSplashScreen();

            var shell = IoC.Get<TShell>();
            PrepareRootModel(shell);
            IoC.Get<IWindowManager>().ShowWindow(shell);
            if (shell is IViewAware viewAware && viewAware.GetView() is DependencyObject view && Window.GetWindow(view) is { } window)
                application.MainWindow = window;
            application.ShutdownMode = ShutdownMode.OnMainWindowClose;
        }

        /// <summary>Shows the splash screen, when there is one.</summary>
        protected virtual void ShowSplashScreen()
        {
        }

        /// <summary>Runs before the shell view is created.</summary>
        protected virtual void PrepareRootModel(TShell rootModel)
        {
        }

        /// <summary>Runs when another launch of the application passes its command line.</summary>
        protected virtual void OnStartupNextInstance(object sender, StartupNextInstanceEventArgs e)
        {
        }

        /// <summary>Runs the host's exit.</summary>
        protected override void OnExit(object sender, EventArgs e)
        {
            Host?.OnExit(e is ExitEventArgs exit ? exit.ApplicationExitCode : 0, IsShutdownForceful);
        }

        /// <summary>A bootstrapper whose host loads plugins.</summary>
        public abstract class WithPlugins : Bootstrapper<TShell, THost>
        {
            /// <summary>
            /// Runs after the plugins are loaded (by the splash screen): adds the assemblies of the active plugins to
            /// the view and MEF part sources.
            /// </summary>
            protected override void ShowSplashScreen()
            {
                foreach (var assembly in PluginManager.ActivePlugins.Select(x => x.GetType().Assembly).Distinct().Except(AssemblySource.Instance).ToList())
                {
                    AssemblySource.Instance.Add(assembly);
                    m_catalog.Catalogs.Add(new AssemblyCatalog(assembly));
                }
            }

            /// <summary>A bootstrapper that shows the <typeparamref name="TSplash" /> view model before the shell.</summary>
            public abstract class WithSplashScreen<TSplash> : WithPlugins
            {
                /// <summary>Shows the splash screen modally (it closes itself when its work is done), then adds the plugins.</summary>
                protected override void ShowSplashScreen()
                {
                    new WindowManager().ShowDialog(IoC.Get<TSplash>());
                    base.ShowSplashScreen();
                }
            }
        }
    }
}
