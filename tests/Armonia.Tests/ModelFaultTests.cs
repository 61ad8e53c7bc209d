using System;
using System.Collections.Generic;
using System.IO;
using Armonia.Framework;
using Armonia.Model;
using Armonia.UI;
using Armonia.UI.Shell;
using Caliburn.Micro;
using GarsalinSDK.Audio.Entities;
using GarsalinSDK.Audio.Entities.Interfaces;
using GarsalinSDK.Audio.Projects.Interfaces;
using GarsalinSDK.Audio.Projects.Status.AudioSystem;
using GarsalinSDK.Compressing.SevenZip;
using GarsalinSDK.Interfaces;
using Xunit;

namespace Armonia.Tests
{
    /// <summary>
    /// The project files written by the program's own export managers, with the services they take
    /// from IoC standing in for the shell and the project (WPF-bound). IoC is process-wide, so these
    /// run with the other start-up tests.
    /// </summary>
    [Collection("start-up")]
    public class ModelFaultTests : IDisposable
    {
        private readonly AppData m_data = new AppData();

        public void Dispose()
        {
            m_data.Dispose();
        }

        /// <summary>
        /// The V4 import reads the layout back from Layout.xml, so the V4 export writes it.
        /// </summary>
        [Fact]
        public void ProjectSavedByTheV4ManagerHoldsTheLayoutItsImportReads()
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
            string path = Path.Combine(m_data.Folder, "Hall.paw4");
            string folder = Path.Combine(m_data.Folder, "unpacked");
            var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.Zero, 1, 1);

            Assert.True(AudioSystemV4Manager.ExportAudioSystem(path, new AudioSystemV2Manager.ExportAudioSystemParams(system, false), false));

            Assert.True(AudioSystemV4Helper.ExtractAudioSystemStatus(path, out string archive, out _, out _, out _));
            Assert.True(SevenZipHelper.Extract(archive, folder));
            Assert.True(File.Exists(Path.Combine(folder, AudioSystemImportExportCommon.LAYOUT_FILE)));
        }
    }
}
