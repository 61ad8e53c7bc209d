using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Armonia.Framework;
using Armonia.Model;
using Armonia.UI;
using Armonia.UI.ProjectSaveAs;
using Armonia.UI.Shell;
using Caliburn.Micro;
using GarsalinSDK.Audio.Entities;
using GarsalinSDK.Audio.Entities.Interfaces;
using GarsalinSDK.Audio.Entities.Status;
using GarsalinSDK.Audio.Entities.Status.Proto;
using GarsalinSDK.Audio.Projects.Interfaces;
using GarsalinSDK.Audio.Projects.Status.AudioSystem;
using GarsalinSDK.Compressing.SevenZip;
using GarsalinSDK.Entities;
using GarsalinSDK.Entities.Extensions;
using GarsalinSDK.Interfaces;
using ProtoBuf;
using Xunit;

namespace Armonia.Tests
{
    /// <summary>
    /// Saving a project (with its layout) and exporting and importing an entity preset, through the
    /// program's own managers and file-type callbacks, with the services they take from IoC standing
    /// in for the shell and the project (WPF-bound). IoC is process-wide, so these run with the
    /// other start-up tests.
    /// </summary>
    [Collection("start-up")]
    public class SaveAndPresetTests : IDisposable
    {
        private readonly AppData m_data = new AppData();
        private readonly AudioSystem m_system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.Zero, 1, 1);

        public SaveAndPresetTests()
        {
            var services = new Dictionary<Type, object>
            {
                [typeof(IApplicationInfo)] = new ArmoniaAppInfo(),
                [typeof(IShell)] = Answers.For<IShell>(),
                [typeof(IProvideProjectInfos)] = Answers.For<IProvideProjectInfos>(("ProjectName", "Hall")),
                [typeof(IProvideProjectMode)] = Answers.For<IProvideProjectMode>(),
                [typeof(ShowLocalizedSaveStatusMessage)] = new ShowLocalizedSaveStatusMessage((progress, indeterminate, percentage, source, key, args) => { }),
            };
            IoC.GetInstance = (type, key) => services.GetValueOrDefault(type);
        }

        public void Dispose()
        {
            m_data.Dispose();
        }

        /// <summary>
        /// Loading the project back (ArmoniaStatusHelper.LoadArmoniaStatus) needs WPF: its body names
        /// the WPF message box types, so it cannot run here. The saved file is read as the V4 import
        /// reads it, up to the records it hands on to that load.
        /// </summary>
        [Fact]
        public void ProjectSavedByTheV4ManagerHoldsTheRecordsItsImportReads()
        {
            IEntity entity = AddEntity("Amp 1", 3.5);
            string path = Path.Combine(m_data.Folder, "Hall.paw4");
            string folder = Path.Combine(m_data.Folder, "unpacked");

            Assert.True(AudioSystemV4Manager.ExportAudioSystem(path, new AudioSystemV2Manager.ExportAudioSystemParams(m_system, false), false));

            Assert.True(AudioSystemV4Helper.ExtractAudioSystemStatus(path, out string archive, out _, out AudioSystemInfoStatus info, out _));
            Assert.Equal("Hall", info.SystemName);
            Assert.True(SevenZipHelper.Extract(archive, folder));
            Assert.True(File.Exists(Path.Combine(folder, AudioSystemImportExportCommon.LAYOUT_FILE)));
            Assert.All(new[] { "RemoteEntities", "Features", "Plugins" }, x => Assert.Empty(Directory.GetFiles(Path.Combine(folder, x))));
            using FileStream record = File.OpenRead(Path.Combine(folder, "Entities", entity.Id.ToString()));
            AudioSystemStatusEntity status = Serializer.Deserialize<pbAudioEntityStatus>(record).ToArmonia();
            Assert.Equal(("Amp 1", "Amp"), (status.Name, status.ModelId));
            Assert.True(status.Status.Registry.TryGetValue("Gain", out double gain));
            Assert.Equal(3.5, gain);
        }

        [Fact]
        public void EntityPresetExportedAndImportedBackAddsTheEntityWithItsValues()
        {
            var source = (SynchronizableEntity)AddEntity("Amp 1", -6.0);
            string path = Path.Combine(m_data.Folder, "amp.pam2");
            var added = new List<IEntity>();
            m_system.EntityAdded += (sender, args) => added.Add(args.Entity);

            // Saved twice: a preset is saved over the existing file.
            for (int i = 0; i < 2; i++)
                Assert.True(FileTypeManagerCallbacks.ExportEntityStatusTreeV2(path, source.GetStatusTree(true, StatusOperation.SetProperties)));
            Assert.True(FileTypeManagerCallbacks.ImportEntityListStatusTreeV2(path, typeof(IEnumerable<AudioSystemStatusEntity>), out object data));
            // As ImportEntityListStatusTree does: a new id, then added to the audio system.
            AudioSystemStatusEntity status = ((IEnumerable<AudioSystemStatusEntity>)data).Single();
            status.Id = Guid.NewGuid().ToString();
            Assert.True(m_system.AddEntity(status, StatusOperation.SetProperties));

            var imported = Assert.IsType<RemoteableEntity>(Assert.Single(added));
            Assert.Equal(new[] { source, imported }, m_system.Entities);
            Assert.Equal(("Amp 1", "Amp"), (imported.Name, imported.Model.UniqueId));
            Assert.True(imported.Status.Registry.TryGetValue("Gain", out double gain));
            Assert.Equal(-6.0, gain);
        }

        [Fact]
        public async Task SaveBoxClickedAgainDuringItsSaveStaysOpenUntilTheSaveEnds()
        {
            var release = new ManualResetEventSlim();
            int saves = 0;
            // As the service does: a save asked for while another runs is refused as busy.
            var service = Answers.For<IAudioSystemManagementService>(("SaveAudioSystemStatus", (Func<object>)(() =>
            {
                if (Interlocked.Increment(ref saves) > 1)
                    return false;
                release.Wait(TimeSpan.FromSeconds(10));
                return true;
            })));
            var projectInfos = IoC.Get<IProvideProjectInfos>();
            IoC.GetInstance = (type, key) => type == typeof(IAudioSystemManagementService) ? service : projectInfos;
            var box = new ProjectSaveAsViewModel();
            var window = new Conductor<IScreen>.Collection.AllActive();
            await ((IActivate)window).ActivateAsync();
            await window.ActivateItemAsync(box);
            box.SetStart(false, false);

            Task first = box.SaveLocally();
            await box.SaveLocally();

            Assert.True(box.IsActive);
            release.Set();
            await first;
            Assert.Equal(1, saves);
            Assert.True(box.Result.SaveSucceeded);
            Assert.False(box.IsActive);
        }

        private IEntity AddEntity(string name, double gain)
        {
            var status = new BaseStatus();
            status.Registry["Gain"] = gain;
            m_system.AddEntity(new AudioSystemStatusEntity { Id = Guid.NewGuid().ToString(), Name = name, ModelId = "Amp", Status = status }, StatusOperation.Add);
            return m_system.Entities.Last();
        }
    }
}
