/*
 * Three tests build the program's view models after replacing Caliburn's static IoC.GetInstance
 * with a lambda that hands back Answers proxies or real objects, so each test must set it before
 * it constructs the view model. One checks that the workspace list follows the audio system's
 * entity removals. One checks that the versions box picks the project's auto-saves and orders them
 * by write time. One checks that the desynch window applies its preset action through the
 * modification manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Armonia.Model;
using Armonia.UI.ViewModels.Desynch;
using Armonia.UI.ViewModels.Workspace;
using Armonia.UI.VersionsBox;
using Caliburn.Micro;
using GarsalinSDK.Audio.Entities;
using GarsalinSDK.Audio.Projects.Interfaces;
using GarsalinSDK.Entities;
using Xunit;

namespace Armonia.Tests
{
    /// <summary>
    /// The workspace list, the versions box and the desynch window, run through the program's own
    /// view models with the services they ask the IoC container for. The container and the folders
    /// are process-wide, so they run with the start-up tests, one at a time.
    /// </summary>
    [Collection("start-up")]
    public class WorkspaceVersionsDesynchTests
    {
        [Fact]
        public void WorkspaceListFollowsTheEntitiesRemovedFromTheAudioSystem()
        {
            // The AudioSystem answer is a plain value, not a Func, so every read of
            // host.AudioSystem returns this same instance.
            var host = Answers.For<IAudioPluginHost>(("AudioSystem", new AudioSystem(TimeSpan.Zero, TimeSpan.Zero, 0, 0)));
            var entity = new RemoteableEntity { Name = "Amp" };
            // The entity is added before the Workspace exists, so the workspace must take it in
            // when it is built.
            host.AudioSystem.Entities.Add(entity);
            IoC.GetInstance = (type, key) => host;
            var workspace = new Workspace();
            // Recording the actions checks for exactly one Remove, not a Reset or a second event.
            var changes = new List<NotifyCollectionChangedAction>();
            ((INotifyCollectionChanged)workspace.Entities).CollectionChanged += (sender, args) => changes.Add(args.Action);

            host.AudioSystem.RemoveEntity(entity);

            Assert.Empty(workspace.Entities);
            Assert.Equal(new[] { NotifyCollectionChangedAction.Remove }, changes);
        }

        [Fact]
        public void VersionsBoxInBrowseModeListsTheProjectAutoSavesNewestFirst()
        {
            using var data = new AppData();
            var project = Answers.For<IProvideProjectInfos>(("ProjectId", Guid.NewGuid()));
            // The project folder is named by the id's "N" form, 32 hex digits without hyphens,
            // under the auto-saves folder.
            string folder = Directory.CreateDirectory(Path.Combine(data.Folder, project.ProjectId.ToString("N"))).FullName;
            // Write times are 3, 1 and 2 days ago, so newest first gives 2, 3, 1, not name order.
            // ERROR_1 lies outside the project folder and must not be listed.
            AutoSave(folder, "AUTOSAVE_1.paw4", 3);
            AutoSave(folder, "AUTOSAVE_2.paw4", 1);
            AutoSave(folder, "AUTOSAVE_3.paw4", 2);
            AutoSave(data.Folder, "ERROR_1.paw4", 0);
            var autoSaves = Answers.For<IAutoSaveHost>(("AutoSavesDirectory", data.Folder));
            // Any type other than IAutoSaveHost gets the project proxy.
            IoC.GetInstance = (type, key) => type == typeof(IAutoSaveHost) ? autoSaves : project;
            var box = new ProjectVersionsBoxViewModel();

            box.SetStart(true);

            Assert.Equal(new[] { "AUTOSAVE_2.paw4", "AUTOSAVE_3.paw4", "AUTOSAVE_1.paw4" }, box.Versions.Select(x => x.Name));
        }

        [Fact]
        public void DesynchWindowProposesReadingTheDeviceAndAppliesIt()
        {
            var modifications = new ModificationManager();
            // Every lookup, whatever the type, returns this one ModificationManager.
            IoC.GetInstance = (type, key) => modifications;
            var window = new DesynchWindowViewModel(new DesynchEntityWrapper(new RemoteableEntity(), DesyncAction.ReadFromRemote), "Realign?");

            Assert.Equal(DesyncAction.ReadFromRemote, window.SelectedAction);
            window.Apply();

            Assert.True(modifications.IsModified);
        }

        /// <summary>
        /// Writes an empty file and backdates its local last-write time by whole days.
        /// </summary>
        private static void AutoSave(string folder, string name, int daysAgo)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, "");
            File.SetLastWriteTime(path, DateTime.Now.AddDays(-daysAgo));
        }
    }
}
