using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Armonia.Common;
using Armonia.Common.Localization;
using Armonia.Framework;
using Avalonia;
using Avalonia.Media;
using Avalonia.Skia;
using AvaloniaUI.Xpf;
using GarsalinSDK.Extensions;
using GarsalinSDK.Globalization;
using GarsalinSDK.Windows;

namespace Armonia
{
    public static class Startup
    {
        // The entry point of the application is redeclared in order for the platform to call InitializeComponent
        [STAThread]
        [DebuggerNonUserCode]
        [LoaderOptimization(LoaderOptimization.DomainMask)]
        [SuppressMessage("ReSharper", "Observable variable capturing")]
        public static Int32 Main(params String[] args)
        {
            AppBuilder builder;
            try
            {
                // Shutdown is explicit, so closing the last window does not end the process on its
                // own.
                builder = AppBuilder.Configure<ArmoniaAvaloniaApp>().UsePlatformDetect()
                    // Fonts to add on the assumption that we use an embedded widnows theme
                    // as res loader use fonts:<name> note that the embedded file will be loaded with the assembly name in it...
                    // i.e the path of the embedded file should contain ArmoniaPlus:<file>
                    .With(new FontManagerOptions {FontFallbacks = BuildFontFallbacks()})
                    .ConfigureFonts(fm => { fm.AddFontCollection(new Avalonia.Media.Fonts.EmbeddedFontCollection(new Uri("fonts:Armonia", UriKind.Absolute), new Uri("avares://ArmoniaPlus/Resources/Fonts", UriKind.Absolute))); })
                    .WithAvaloniaXpf()
                    .With(new SkiaOptions {MaxGpuResourceSizeBytes = 256 * 1024 * 1024})
                    .SetupWithLifetime(new Avalonia.Controls.ApplicationLifetimes.ClassicDesktopStyleApplicationLifetime
                        {ShutdownMode = Avalonia.Controls.ShutdownMode.OnExplicitShutdown});
            }
            catch (Exception ex)
            {
                // Each failure stage returns its own exit code: 8 for builder setup, 4 for App
                // construction, 1 for an unhandled error while running.
                Bootstrapper.ReportException(ex, LocalizationManager.GetResource<String>(TextKeysArmoniaCommon.ApplicationCreationError));
                return (int)ApplicationExitCodes.PlatformSetupError;
            }

            // Install the macOS window hierarchy handling if we're running on macOS
            try
            {
                // A failure here is only logged; the application still starts without this window
                // handling.
                MacWindowHierarchy.Install();
            }
            catch (Exception ex)
            {
                ex.LogAsError("Could not install the macOS window hierarchy handling");
            }

            // Register the WPF application as the entry point
            App app;
            try
            {
                // The App constructor reads platform checks, fonts and IoC, so it must run after
                // the Avalonia builder is set up.
                app = new App();
            }
            catch (Exception ex)
            {
                Bootstrapper.ReportException(ex, LocalizationManager.GetResource<String>(TextKeysArmoniaCommon.ApplicationCreationError));
                return (int)ApplicationExitCodes.ApplicationCreationError;
            }

            try
            {
                // The value returned by Run becomes the process exit code.
                return app.Run();
            }
            catch (Exception ex)
            {
                Bootstrapper.ReportException(ex, LocalizationManager.GetResource<String>(TextKeysArmoniaCommon.UnhandledApplicationException));
                return (int)ApplicationExitCodes.UnhandledApplicationException;
            }
        }

        /// <summary>
        /// The embedded font comes first, and the platform families follow in the order they are
        /// tried.
        /// </summary>
        private static FontFallback[] BuildFontFallbacks()
        {
            // First the embedded font.
            List<FontFallback> fonts =
            [
                new() {FontFamily = new FontFamily("fonts:Armonia#Selawik")}
            ];

            if (OperatingSystem.IsMacOS())
            {
                // Strong system fallback chain for macOS
                // Lucida Grande is the classic macOS UI font in almost every build of macOS (especially classic menu/UI text)
                // Helvetica is the ultimate fallback since it's in every macOS ever shipped from 1991 to today.
                fonts.Add(new FontFallback {FontFamily = new FontFamily("Helvetica")});
                fonts.Add(new FontFallback {FontFamily = new FontFamily("Lucida Grande")});
            }
            else if (OperatingSystem.IsLinux())
            {
                fonts.Add(new FontFallback {FontFamily = new FontFamily("DejaVu Sans")});
                fonts.Add(new FontFallback {FontFamily = new FontFamily("Liberation Sans")});
                fonts.Add(new FontFallback {FontFamily = new FontFamily("Noto Sans")});
            }
            else
            {
                // Windows
                fonts.Add(new FontFallback {FontFamily = new FontFamily("Segoe UI")});
                fonts.Add(new FontFallback {FontFamily = new FontFamily("Arial")});
            }

            return [.. fonts];
        }
    }
}
