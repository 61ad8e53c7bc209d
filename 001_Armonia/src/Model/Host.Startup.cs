using System;
using System.Linq;
using GarsalinSDK.Entities;

namespace Armonia.Model
{
    public sealed partial class Host
    {
        #region Startup

        /// <summary>
        /// Run by the base start-up before <see cref="AfterInnerStartup"/>: keeps the project file
        /// the application was opened with and creates the audio system, so both exist before the
        /// shell is shown.
        /// </summary>
        /// <param name="args">The command-line arguments.</param>
        protected override void InnerStartup(string[] args)
        {
            base.InnerStartup(args);

            // The first argument that is neither an option nor the configuration file following
            // --autotest is the file to open once the shell has started.
            int autoTestIndex = Array.IndexOf(args, "--autotest");
            StartupPawPath = args.Where((arg, i) => !arg.StartsWith("--") && (autoTestIndex < 0 || i != autoTestIndex + 1)).FirstOrDefault() ?? string.Empty;

            InitializeAudioSystem();
        }

        #endregion

        #region Entity events

        /// <summary>
        /// Hooks the initialization, realign, desynchronization, coerced value and link events of
        /// each remoteable entity added to the audio system.
        /// </summary>
        private void OnEntityAdded(object sender, EntityAddedEventArgs args)
        {
            if (args.Entity is not RemoteableEntity entity)
                return;

            entity.InitializationStarted += OnInitializationStarted;
            entity.InitializationFailed += OnInitializationFailed;
            entity.InitializationAborted += OnInitializationAborted;
            entity.InitializationSucceeded += OnInitializationSucceeded;
            entity.RealignStarted += OnRealignStarted;
            entity.RealignAborted += OnRealignAborted;
            entity.RealignFailed += OnRealignFailed;
            entity.RealignSucceeded += OnRealignSucceeded;
            entity.Desynchronized += OnEntityDesynchronized;
            entity.ComponentsValueCoerced += OnComponentsValueCoerced;
            entity.LinkUp += OnLinkUp;
            entity.LinkDown += OnLinkDown;
        }

        /// <summary>
        /// Unhooks what <see cref="OnEntityAdded"/> hooked, so a removed entity keeps no handler.
        /// </summary>
        private void OnEntityRemoved(object sender, EntityRemovedEventArgs args)
        {
            if (args.Entity is not RemoteableEntity entity)
                return;

            entity.InitializationStarted -= OnInitializationStarted;
            entity.InitializationFailed -= OnInitializationFailed;
            entity.InitializationAborted -= OnInitializationAborted;
            entity.InitializationSucceeded -= OnInitializationSucceeded;
            entity.RealignStarted -= OnRealignStarted;
            entity.RealignAborted -= OnRealignAborted;
            entity.RealignFailed -= OnRealignFailed;
            entity.RealignSucceeded -= OnRealignSucceeded;
            entity.Desynchronized -= OnEntityDesynchronized;
            entity.ComponentsValueCoerced -= OnComponentsValueCoerced;
            entity.LinkUp -= OnLinkUp;
            entity.LinkDown -= OnLinkDown;
        }

        #endregion
    }
}
