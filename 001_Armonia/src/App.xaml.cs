/*
 * Sets up the WPF application object. The constructor registers shim libraries and the macOS key
 * mapping off Windows, registers graphics converters, and loads the XAML. It then applies an
 * optional font override read from fontOverride.txt, binds four routed commands for every Window,
 * and warns when the virtual screen is below 1280x720. The command handlers share one parameter
 * rule: when the parameter is an array or list, its target is at index 0; otherwise the parameter
 * itself is the target. Each handler resolves its service through IoC.Get at call time and marks
 * the event handled once it acts, which stops further routing.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Armonia.Common;
using Armonia.UI;
using Armonia.UI.Shell;
using Armonia.Framework;
using Atlantis;
using AvaloniaUI.Xpf.WinApiShim;
using Caliburn.Micro;
using GarsalinSDK.Audio.Common.Equalizers.Interfaces;
using GarsalinSDK.Diagnostics.Logging;
using LogManager = GarsalinSDK.Diagnostics.Logging.LogManager;
using GarsalinSDK.Entities;
using GarsalinSDK.Entities.Enums;
using GarsalinSDK.Extensions;
using GarsalinSDK.Windows;
using GarsalinSDK.Windows.InstanceAware;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.ScrollAxis;

namespace Armonia
{
    public partial class App : InstanceAwareApplication
    {
        #region Constructors
        [SuppressMessage("ReSharper", "JoinDeclarationAndInitializer", Justification = "Context init")]
        public App()
            : base(43663u)
        {
            if (OperatingSystem.IsWindows() is false)
            {
                // Register all the assemblies that contain WinAPIS that should be wrapped to their X11 counterparts
                WinApiShimSetup.AddLibrary(typeof(Monitor).Assembly);
                WinApiShimSetup.AddLibrary(typeof(GarsalinSDK.Controls.CustomWindow).Assembly);
                WinApiShimSetup.AddLibrary(typeof(SfDataGrid).Assembly);

                // If we are on macos, do some specific initializations
                if (OperatingSystem.IsMacOS())
                {
                    // Initialize the mac key mapping
                    XpfKeyboard.MapMacOSKeys();
                }
            }

            // Register graphics custom converters
            GarsalinSDK.Graphics.Windows.GraphicsSDKHelper.RegisterTypeConverters();

            // The XAML resources are loaded before the font override, so the override is written
            // into the resources App.xaml has already loaded.
            InitializeComponent();
            // The file is looked up relative to the current working directory; its trimmed text
            // goes to OverrideFont, so an empty file changes nothing.
            if (File.Exists("fontOverride.txt"))
            {
                var txt = File.ReadAllText("fontOverride.txt").Trim();
                OverrideFont(txt);
            }

            registerOverallCommands();
            EnsureScreenResolution();
        }
        #endregion

        /// <summary>
        /// Smallest virtual screen size, in the units SystemParameters reports, that
        /// EnsureScreenResolution accepts without a warning.
        /// </summary>
        private const Int32 MIN_HEIGHT = 720;
        private const Int32 MIN_WIDTH = 1280;

        private void OnEditReadOnlyLayerOnSourceCanExecute(Object sender, CanExecuteRoutedEventArgs e)
        {
            Object parameter;

            if (e.Parameter is Object[] args)
                parameter = args[0];
            else
                parameter = e.Parameter;

            // Only read-only layers enable the command.
            e.CanExecute = parameter is IReadOnlyLayer;

            e.Handled = true;
        }

        private void OnEditReadOnlyLayerOnSourceExecuted(Object sender, ExecutedRoutedEventArgs e)
        {
            var parameter = e.Parameter is Object[] args ? args[0] : e.Parameter;
            if (parameter is not IReadOnlyLayer layer)
                return;

            // A linked layer is edited through the layer it links to; any other read-only layer
            // goes through its reference layer.
            var source = layer is ILinkedReadOnlyLayer linked ? linked.LinkSourceLayer : layer.ReferenceLayer;

            // If the source's root element is not an entity, the method returns with Handled still
            // false, so the command keeps routing.
            if (source.RootElement() is not IEntity entity)
                return;

            IoC.Get<IShell>().ShowDetails(entity);

            e.Handled = true;
        }

        private void OnSelectEntityInWorkspaceCanExecute(Object sender, CanExecuteRoutedEventArgs e)
        {
            var parameter = e.Parameter is Object[] args ? args[0] : e.Parameter;
            e.CanExecute = parameter is IEntity;
            e.Handled = true;
        }

        private void OnSelectEntityInWorkspaceExecuted(Object sender, ExecutedRoutedEventArgs e)
        {
            // An Object[] parameter also matches IList<Object>, because arrays implement that
            // interface; the cast expects an entity at index 0 or as the parameter itself.
            var entity = e.Parameter is IList<Object> list ? (IEntity) list[0] : (IEntity) e.Parameter;
            IoC.Get<UI.Workspace.IWorkspace>().SelectEntityInWorkspace(entity);
            e.Handled = true;
        }

        private void OnShowEntityDetailsCanExecute(Object sender, CanExecuteRoutedEventArgs e)
        {
            var parameter = e.Parameter is Object[] args ? args[0] : e.Parameter;
            // A parameter that is not an entity is passed as null, and the shell decides.
            e.CanExecute = IoC.Get<IShell>().CanShowDetails(parameter as IEntity);
            e.Handled = true;
        }

        private void OnShowEntityDetailsExecuted(Object sender, ExecutedRoutedEventArgs e)
        {
            IEntity detailedObject;
            SubPageCategory? subPage;

            // A list parameter carries the entity at index 0 and an optional subpage category at
            // index 1.
            if (e.Parameter is IList<Object> list)
            {
                detailedObject = (IEntity) list[0];
                // An element at index 1 that is not a SubPageCategory becomes null, so only the
                // details page opens.
                subPage = list.Count > 1 ? list[1] as SubPageCategory? : null;
            }
            else
            {
                detailedObject = (IEntity) e.Parameter;
                subPage = null;
            }

            var page = IoC.Get<IShell>()
                .ShowDetails(detailedObject);

            // The subpage is shown only when one was given and the page returned by ShowDetails
            // can show subpages.
            if (subPage is not null && page is ICanShowSubPage subPageable)
                subPageable.TryShowSubPage(subPage.Value);

            e.Handled = true;
        }

        private void OnShowEntityDetailsFromWidgetCanExecute(Object sender, CanExecuteRoutedEventArgs e)
        {
            var entity = e.Parameter is IList<Object> args ? args[0] : e.Parameter;
            // This check is the only difference from ShowEntityDetails, which uses the same
            // Executed handler; here the shell is asked whether details may open from a widget.
            e.CanExecute = IoC.Get<IShell>().CanShowDetailsFromWidget(entity as IEntity);
            e.Handled = true;
        }

        /// <summary>
        /// Class bindings on Window make every window, including ones created later, handle these
        /// commands without bindings of its own.
        /// </summary>
        private void registerOverallCommands()
        {
            var showEntityDetailsFromWidgetCommandBinding = new CommandBinding(UICommands.ShowEntityDetailsFromWidget,
                OnShowEntityDetailsExecuted, OnShowEntityDetailsFromWidgetCanExecute);
            var showEntityDetailsCommandBinding = new CommandBinding(UICommands.ShowEntityDetails,
                OnShowEntityDetailsExecuted, OnShowEntityDetailsCanExecute);
            var selectEntityInWorkspaceCommandBinding = new CommandBinding(UICommands.SelectEntityInWorkspace,
                OnSelectEntityInWorkspaceExecuted, OnSelectEntityInWorkspaceCanExecute);
            var editReadOnlyLayerOnSourceCommandBinding = new CommandBinding(GarsalinSDK.Audio.Common.Windows.Commands.UICommands.EditReadOnlyLayerOnSource, OnEditReadOnlyLayerOnSourceExecuted, OnEditReadOnlyLayerOnSourceCanExecute);

            CommandManager.RegisterClassCommandBinding(typeof(Window), showEntityDetailsFromWidgetCommandBinding);
            CommandManager.RegisterClassCommandBinding(typeof(Window), showEntityDetailsCommandBinding);
            CommandManager.RegisterClassCommandBinding(typeof(Window), selectEntityInWorkspaceCommandBinding);
            CommandManager.RegisterClassCommandBinding(typeof(Window), editReadOnlyLayerOnSourceCommandBinding);
        }

        internal void OverrideFont(String? fontOverride)
        {
            // Null or empty text keeps the font from App.xaml.
            if (String.IsNullOrEmpty(fontOverride))
                return;


            var fonts = Fonts.SystemFontFamilies;

            FontFamily? fontFamily;

            // "random" picks any installed family. The readable keywords first drop families whose
            // names start with one of the listed names, compared case-insensitively. Any other
            // text is used as a family name.
            if (fontOverride.Equals("random", StringComparison.OrdinalIgnoreCase))
                fontFamily = fonts.RandomOrDefault();
            else if (fontOverride.EqualsAny(StringComparison.OrdinalIgnoreCase, "random-readable", "randomReadable", "random-read", "randomRead"))
                // Remove the annoying ones
                fontFamily = fonts
                    .Where
                        (x => x!.ToString().StartsWithAny(StringComparison.OrdinalIgnoreCase, [
                            "webdings", "wingdings", "symbol",
                            "segoe ui historic", "segoe ui symbol", "segoe ui emoji", "segoe MDL2 Assets", "segoe fluent icons",
                            "mv boli", "mt extra", "ms reference specialty", "ms outlook",
                            "marlett", "bookshelf symbol"
                        ]) is false)
                    .RandomOrDefault();
            else
                fontFamily = new FontFamily(fontOverride);

            // When no family is chosen, the resources stay unchanged.
            if (fontFamily is null)
                return;

            try
            {
                // Replacing the resource under FontKeys.FontFamily lets elements that reference
                // that key dynamically pick up the new family; a failure is logged and startup
                // goes on.
                Resources[FontKeys.FontFamily] = fontFamily;

                LogManager.WriteInformation($"Font overriden with {fontFamily}");
            }
            catch (Exception ex)
            {
                ex.LogAsError($"Can't override font with {fontFamily}");
            }
        }

        public void EnsureScreenResolution()
        {
            // Both sides must meet the minimum: 1366x768 passes, while 1024x768 shows the warning
            // because 1024 is under 1280.
            if (SystemParameters.VirtualScreenHeight >= MIN_HEIGHT && SystemParameters.VirtualScreenWidth >= MIN_WIDTH)
                return;

            const String title = "Low Resolution Detected";
            var detail = $"Your resolution is too low.\nMinimum supported is {MIN_WIDTH}x{MIN_HEIGHT}";

            // The warning is only shown; startup continues either way.
            IoC.Get<INotificationProvider>()
                .ShowNotification(title, detail, NotificationType.Warning, true);
        }
    }
}
