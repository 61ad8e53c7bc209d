using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Armonia.Framework;
using Armonia.UI.Shell;
using Armonia.UI.ViewModels.Options;
using Caliburn.Micro;
using GarsalinSDK.Audio.Entities.Status;
using GarsalinSDK.Entities;
using GarsalinSDK.Globalization;
using GarsalinSDK.Globalization.Interfaces;
using GarsalinSDK.Interfaces;
using GarsalinSDK.MVVM.Windows.MessageBoxes;
using Xunit;
using ShellBase = Armonia.UI.ViewModels.Shell.Shell;

namespace Armonia.Tests
{
    /// <summary>
    /// The options, the app lock and the paste path of the shell, through the program's own
    /// classes. The IoC container is process-wide, so these run with the start-up tests, one at a
    /// time. The culture host takes the settings (a WPF type), so a plain one stands in for it.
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

        [Fact]
        public void PasteAsksEachTargetAndStopsOnCancel()
        {
            Register(PlainCultureHost());
            var shell = new AnsweringShell(AdvancedMessageBoxResult.Yes, AdvancedMessageBoxResult.No, AdvancedMessageBoxResult.Cancel, AdvancedMessageBoxResult.Yes);
            var targets = Enumerable.Range(0, 4).Select(_ => new PastedEntity()).ToList();
            var status = new AudioSystemStatusEntity { Name = "Amp" };

            shell.PasteStatus(status, targets);

            Assert.Equal(new[] { status, null, null, null }, targets.Select(x => x.Pasted));
            Assert.Equal(3, shell.Asked);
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

        /// <summary>Shell whose compatibility check gives the answers in turn.</summary>
        private sealed class AnsweringShell : ShellBase
        {
            private readonly Queue<AdvancedMessageBoxResult> m_answers;

            public AnsweringShell(params AdvancedMessageBoxResult[] answers)
                : base(null, null, null, null, null, null, null, null, null)
            {
                m_answers = new Queue<AdvancedMessageBoxResult>(answers);
            }

            public int Asked { get; private set; }

            protected override AdvancedMessageBoxResult CheckEntityStatusCompatibility(AudioSystemStatusEntity statusTree, IEntity target, bool silent = false, bool multiSelection = false)
            {
                Asked++;
                Assert.True(multiSelection);
                return m_answers.Dequeue();
            }
        }

        /// <summary>Entity that keeps the status pasted on it.</summary>
        private sealed class PastedEntity : SynchronizableEntity, IEntity
        {
            public AudioSystemStatusEntity Pasted { get; private set; }

            bool IComponentContainer.SetStatusTree(AudioSystemStatusEntity status, bool includeStatusProperties, bool setOnLocalHost, StatusOperation statusOperation)
            {
                Pasted = status;
                return true;
            }
        }
    }
}
