// Stand-in for Caliburn.Micro's WPF platform BootstrapperBase: wires the application, IoC and the root view.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace Caliburn.Micro
{
    /// <summary>Configures the framework and hooks the start-up and exit of the WPF application.</summary>
    public abstract class BootstrapperBase
    {
        private bool m_isInitialized;

        /// <summary>Starts the runtime once and hooks <see cref="Application.Startup" /> and <see cref="Application.Exit" />.</summary>
        protected void Initialize()
        {
            if (m_isInitialized)
                return;
            m_isInitialized = true;

            var application = Application.Current;
            if (application != null)
            {
                application.Startup += OnStartup;
                application.Exit += OnExit;
            }
            StartRuntime();
        }

        /// <summary>
        /// Installs the WPF platform provider, fills <see cref="AssemblySource.Instance" />, wires <see cref="IoC" /> to
        /// this bootstrapper and calls <see cref="Configure" />.
        /// </summary>
        protected virtual void StartRuntime()
        {
            PlatformProvider.Current = new XamlPlatformProvider();
            AssemblySource.Instance.Clear();
            AssemblySource.Instance.AddRange(SelectAssemblies().Distinct());

            IoC.GetInstance = GetInstance;
            IoC.GetAllInstances = GetAllInstances;
            IoC.BuildUp = BuildUp;

            Configure();
        }

        /// <summary>Configures the container.</summary>
        protected virtual void Configure()
        {
        }

        /// <summary>The assemblies searched for views and view models.</summary>
        protected virtual IEnumerable<Assembly> SelectAssemblies()
        {
            return new[] { GetType().Assembly };
        }

        /// <summary>Resolves a service.</summary>
        protected virtual object GetInstance(Type service, string key)
        {
            return Activator.CreateInstance(service);
        }

        /// <summary>Resolves every instance of a service.</summary>
        protected virtual IEnumerable<object> GetAllInstances(Type service)
        {
            return new[] { Activator.CreateInstance(service) };
        }

        /// <summary>Injects the dependencies of an existing instance.</summary>
        protected virtual void BuildUp(object instance)
        {
        }

        /// <summary>Runs on <see cref="Application.Startup" />.</summary>
        protected virtual void OnStartup(object sender, StartupEventArgs e)
        {
        }

        /// <summary>Runs on <see cref="Application.Exit" />.</summary>
        protected virtual void OnExit(object sender, EventArgs e)
        {
        }
    }
}
