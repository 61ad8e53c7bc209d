using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Caliburn.Micro;
using GarsalinSDK.Extensions;
using GarsalinSDK.MVVM.Interfaces;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using Armonia.UI.Shell;
using GarsalinSDK.Diagnostics.Logging;
using LogManager = GarsalinSDK.Diagnostics.Logging.LogManager;
using GarsalinSDK.Windows;

namespace Armonia.Framework
{
    /// <summary>
    /// Intercepts two macOS termination paths and routes each of them through the application
    /// exit path.
    ///
    /// First: the quit requested from the application menu (Cmd+Q, menu "Quit"), observed through
    /// the ShutdownRequested event of the classic desktop style application lifetime.
    ///
    /// Second: the quit requested from the OS itself: the Dock menu, logging out, powering off
    /// or a terminate request, observed through the ShutdownRequested event of the platform
    /// lifetime events, which are reached through reflection.
    ///
    /// Both requests are answered with a cancellation, so that the process is not torn down,
    /// and the exit path runs on the dispatcher instead: shell.TryClose().
    /// </summary>
    internal static class MacQuitRequestHandler
    {
        private static bool m_isInstalled;
        private static bool m_isQuitting;

        private static void lifetime_OnShutdownRequested(object sender, ShutdownRequestedEventArgs args)
        {
            onQuitRequested("application menu or Cmd+Q", args);
        }

        private static void platform_OnShutdownRequested(object sender, ShutdownRequestedEventArgs args)
        {
            onQuitRequested("Dock menu, terminate or OS logout", args);
        }

        private static void onQuitRequested(string source, ShutdownRequestedEventArgs args)
        {
            // The request is always cancelled, even when it is consumed or refused below, so macOS
            // never tears the process down without the exit path.
            args.Cancel = true;

            try
            {
                LogManager.WriteInformation($"Quit requested by macOS ({source}), already quitting: {m_isQuitting}");

                // A second quit request while the first is still queued or running would otherwise
                // post another TryClose.
                if (m_isQuitting)
                {
                    // An exit is already in progress: the request is consumed.
                    return;
                }

                // WPF owns the shell, so the exit path has to run on the WPF dispatcher rather
                // than on the thread that raised the request.
                var dispatcher = System.Windows.Application.Current?.Dispatcher;
                if (dispatcher == null)
                {
                    // The application is still starting up: the request is refused.
                    LogManager.WriteInformation("Quit request refused: the application is still starting up");
                    return;
                }

                // Set before posting so that a request arriving before quit runs is already
                // consumed.
                m_isQuitting = true;

                // Posted rather than run inline so that the cancellation is handed back to macOS
                // before the shell starts closing.
                dispatcher.BeginInvoke(DispatcherPriority.Normal, quit);
            }
            finally
            {
                // Flushed on every path because a refused quit may be followed by the OS killing
                // the process.
                LogManager.WriterManager.Flush();
            }
        }

        private static void quit()
        {
            try
            {
                var shell = tryGetStartedShell();
                if (shell == null)
                {
                    LogManager.WriteInformation("Quit request refused: the shell is not running yet");
                    return;
                }

                shell.TryClose();
            }
            catch (Exception ex)
            {
                ex.LogAsError("Error while closing the application on a macOS quit request");
            }
            finally
            {
                // Reset even when TryClose is cancelled or throws, so a later quit request can try
                // again.
                m_isQuitting = false;

                LogManager.WriterManager.Flush();
            }
        }

        private static IShell tryGetStartedShell()
        {
            var hostApplication = IoC.Get<IHostApplication>();
            // Before startup completes the shell may not be resolvable, so a missing or unstarted
            // host yields null.
            if (hostApplication == null || !hostApplication.Started)
            {
                return null;
            }

            return IoC.Get<IShell>();
        }

        private static bool tryHookPlatformShutdownRequested(EventHandler<ShutdownRequestedEventArgs> handler)
        {
            // Avalonia.Controls references Avalonia.Base, hence the type name is enough to resolve the service contract without depending on the assembly layout.
            var serviceContract = Type.GetType("Avalonia.Platform.IPlatformLifetimeEventsImpl, Avalonia.Controls");
            var locatorType = Type.GetType("Avalonia.AvaloniaLocator, Avalonia.Base");
            // Both public and non-public bindings are searched so the lookup does not depend on
            // the member's visibility.
            var currentLocator = locatorType?.GetProperty("Current", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null);
            if (currentLocator == null || serviceContract == null)
            {
                return false;
            }

            // GetService is matched on its single Type parameter to avoid ambiguity with other
            // overloads.
            var defaultService = currentLocator.GetType().GetMethod("GetService", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, [typeof(Type)], null)?.Invoke(currentLocator, [serviceContract]);
            // GetAddMethod(true) also returns a non-public add accessor.
            var shutdownRequestedAddMethod = serviceContract.GetEvent("ShutdownRequested", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.GetAddMethod(true);
            if (defaultService == null || shutdownRequestedAddMethod == null)
            {
                return false;
            }

            // Adds the handler on the service instance itself, which behaves like using the +=
            // operator on that event.
            shutdownRequestedAddMethod.Invoke(defaultService, [handler]);

            return true;
        }

        public static void Install()
        {
            // The installed flag makes repeated calls harmless; each hook would otherwise add a
            // second handler and log twice.
            if (!OperatingSystem.IsMacOS() || m_isInstalled)
            {
                return;
            }

            m_isInstalled = true;

            // Each hook catches its own errors, so a failure in the first still lets the second
            // one be tried.
            hookApplicationMenuRequest();
            hookSystemRequest();
        }

        private static void hookApplicationMenuRequest()
        {
            try
            {
                if (Avalonia.Application.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime lifetime)
                {
                    lifetime.ShutdownRequested += lifetime_OnShutdownRequested;

                    LogManager.WriteInformation("Hooked the macOS quit request coming from the application menu");
                }
                else
                {
                    LogManager.WriteWarning("Cannot hook the macOS quit request coming from the application menu: no classic desktop style application lifetime. Quitting with Cmd+Q will not go through the application exit path.");
                }
            }
            catch (Exception ex)
            {
                ex.LogAsError("Error while hooking the macOS quit request coming from the application menu");
            }
        }

        private static void hookSystemRequest()
        {
            try
            {
                if (tryHookPlatformShutdownRequested(platform_OnShutdownRequested))
                {
                    LogManager.WriteInformation("Hooked the macOS quit request coming from the system");
                }
                else
                {
                    LogManager.WriteWarning("Cannot hook the macOS quit request coming from the system: the platform lifetime events are not available. Quitting from the Dock menu or logging out will terminate the process without going through the application exit path.");
                }
            }
            catch (Exception ex)
            {
                ex.LogAsError("Error while hooking the macOS quit request coming from the system");
            }
        }
    }
}
