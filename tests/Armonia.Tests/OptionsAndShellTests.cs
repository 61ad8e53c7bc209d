using System;
using System.Globalization;
using System.Linq;
using Armonia.Framework;
using Armonia.UI.ViewModels.Options;
using Caliburn.Micro;
using GarsalinSDK.Entities;
using GarsalinSDK.Globalization.Interfaces;
using Xunit;
using ShellBase = Armonia.UI.ViewModels.Shell.Shell;

namespace Armonia.Tests
{
    /// <summary>
    /// The options and the app lock of the shell, through the program's own classes. The IoC
    /// container is process-wide, so these run with the start-up tests, one at a time. The
    /// culture host takes the settings (a WPF type), so a plain one stands in for it.
    /// </summary>
    [Collection("start-up")]
    public class OptionsAndShellTests
    {
        [Fact]
        public void GeneralOptionsOfferTheDefaultCultureWithoutTranslations()
        {
            using AppData data = new AppData();
            Register(new ArmoniaAppInfo(), PlainCultureHost());

            Assert.Equal(new[] { CultureInfo.GetCultureInfo("en-GB") }, new GeneralOptionTab().AvailableCultures);
        }

        [Fact]
        public void AppLockItemLocksAndUnlocksTheShell()
        {
            ShellBase shell = NewShell();
            var item = new Armonia.Shell.StatusBar.AppLockStatus.ViewModel();

            item.IsLocked = true;
            Assert.True(shell.LockUserInteraction);
            Assert.False(shell.CanShowDetailsFromWidget(new SynchronizableEntity()));
            Assert.False(new OptionItemGroup(Guid.NewGuid()) { IsDisabledOnLock = true }.IsEnabled);
            item.IsLocked = false;
            Assert.False(shell.LockUserInteraction);
        }

        private static ShellBase NewShell()
        {
            Register(PlainCultureHost());
            var shell = new ShellBase(null, null, null, null, null, null, null, null, null);
            Register(shell, PlainCultureHost());
            return shell;
        }

        private static void Register(params object[] services)
        {
            IoC.GetInstance = (type, key) => services.FirstOrDefault(type.IsInstanceOfType);
        }

        /// <summary>Culture host with the program's default culture.</summary>
        private static ICultureHost PlainCultureHost()
        {
            return Answers.For<ICultureHost>(("DefaultCulture", CultureInfo.GetCultureInfo("en-GB")));
        }
    }
}
