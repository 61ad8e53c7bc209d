/*
 * Sets up the Avalonia side of Armonia+: Initialize installs a horizontal-wheel bridge and, on
 * macOS, an empty native menu, and OnFrameworkInitializationCompleted hooks activation events and
 * installs the Mac quit handler. URI and file activations become file-open calls on the startup
 * manager. They go through OnHostStarted, so each runs at once if the IoC host has started, or
 * otherwise once its StartupCompleted event fires.
 */
using System;
using AvaloniaUI.Xpf.Helpers;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Platform;
using Armonia.Model;
using Caliburn.Micro;
using GarsalinSDK.MVVM.Interfaces;

namespace Armonia.Framework;

/// <summary>
/// <see cref="Avalonia.Application"/> instance for the Avalonia components of Armonia+.
/// </summary>
public class ArmoniaAvaloniaApp : DefaultXpfAvaloniaApplication
{
    public ArmoniaAvaloniaApp()
    {
        Name = "ArmoniaPlus";
    }

    public override void Initialize()
    {
        base.Initialize();

        HorizontalWheelBridge.Install();

        // Register an empty native menu, on macOS only.
        if (OperatingSystem.IsMacOS())
        {
            NativeMenu.SetMenu(this, new NativeMenu());
        }
    }

    public override void OnFrameworkInitializationCompleted()
    {
        // Without an activatable lifetime no handler is attached, so no activation is handled.
        if (this.TryGetFeature<IActivatableLifetime>() is { } lifetime)
        {
            lifetime.Activated += OnActivated;
        }

        MacQuitRequestHandler.Install();

        base.OnFrameworkInitializationCompleted();
    }

    private static void OnActivated(object? sender, ActivatedEventArgs e)
    {
        // Wait for the host (Caliburn.Micro IoC) to be fully started before
        // delegating file-open requests.
        switch (e)
        {
            // Other activation kinds fall through the switch and are ignored.
            case ProtocolActivatedEventArgs { Kind: ActivationKind.OpenUri } protocolArgs:
                OnHostStarted(() => OpenOnStartupManager.TryOpenFile(protocolArgs.Uri.LocalPath, true));
                break;
            case FileActivatedEventArgs { Kind: ActivationKind.File } fileArgs:
                OnHostStarted(() =>
                {
                    foreach (var file in fileArgs.Files)
                    {
                        OpenOnStartupManager.TryOpenFile(file.Path.LocalPath, true);
                    }
                });
                break;
        }
    }

    private static void OnHostStarted(Action action)
    {
        var host = IoC.Get<IHostApplication>();
        if (host.Started)
        {
            action();
            return;
        }

        // Declared before assignment so the lambda can unsubscribe itself, making each deferred
        // action run once.
        EventHandler<EventArgs>? hostStarted = null;
        hostStarted = (_, _) =>
        {
            host.StartupCompleted -= hostStarted;
            action();
        };

        host.StartupCompleted += hostStarted;
    }
}
