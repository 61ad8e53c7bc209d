// Stand-in for the vendor SDK's host application base with plugin support.
using System;
using System.IO;
using GarsalinSDK.Diagnostics.Logging;
using GarsalinSDK.Interfaces;
using GarsalinSDK.MVVM.Interfaces;
using GarsalinSDK.Plugins;

namespace GarsalinSDK.MVVM.BaseHostApplication
{
    /// <summary>
    /// Base of the application host: keeps the application information, runs the start-up hooks in order,
    /// signals the end of start-up and notifies the exit.
    /// </summary>
    public abstract class WithPlugins : IHostApplication
    {
        /// <summary>Creates the host for the application.</summary>
        protected WithPlugins(IApplicationInfo appInfo)
        {
            Info = appInfo;
        }

        /// <inheritdoc />
        public event EventHandler<EventArgs> StartupCompleted;

        /// <inheritdoc />
        public event EventHandler<ShutdownEventArgs> Exit;

        /// <summary>The application information.</summary>
        public IApplicationInfo Info { get; }

        /// <summary>The folder searched for plugins: "Plugins" beside the application.</summary>
        public string PluginsDirectory => Path.Combine(Info.BasePath, "Plugins");

        /// <inheritdoc />
        public bool Started { get; private set; }

        /// <summary>Runs the start-up: machine information in the log, then the inner start-up and what follows it.</summary>
        public void Startup(string[] args)
        {
            LogManager.WriteInformation($"Starting {Info.Name} {Info.Version} on {Environment.OSVersion} ({Environment.ProcessorCount} processors, .NET {Environment.Version})");
            LogAdditionalMachineInformation();
            InnerStartup(args);
            AfterInnerStartup(args);
        }

        /// <summary>The host's own start-up work.</summary>
        protected virtual void InnerStartup(string[] args)
        {
        }

        /// <summary>Runs right after <see cref="InnerStartup" />.</summary>
        protected virtual void AfterInnerStartup(string[] args)
        {
        }

        /// <summary>Adds host-specific lines to the start-up log.</summary>
        protected virtual void LogAdditionalMachineInformation()
        {
        }

        /// <summary>Tells whether a plugin of the token's type may be loaded by this host.</summary>
        protected virtual bool IsPluginTypeSupported(PluginToken token)
        {
            return true;
        }

        /// <summary>Marks the start-up as completed and raises <see cref="StartupCompleted" />.</summary>
        public virtual void SignalStartupCompleted()
        {
            Started = true;
            StartupCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Ends the application with the exit code.</summary>
        public abstract void Shutdown(int exitCode, bool isForceful);

        /// <summary>Logs the exit with its description and raises <see cref="Exit" />.</summary>
        public virtual void OnExit(int exitCode, bool isForceful)
        {
            LogManager.WriteInformation($"Exiting with code {exitCode} ({GetExitCodeDescription(exitCode)}){(isForceful ? ", forceful" : string.Empty)}");
            Exit?.Invoke(this, new ShutdownEventArgs());
        }

        /// <summary>A readable description of an exit code.</summary>
        protected virtual string GetExitCodeDescription(int exitCode)
        {
            return exitCode == 0 ? "normal exit" : "error";
        }
    }
}
