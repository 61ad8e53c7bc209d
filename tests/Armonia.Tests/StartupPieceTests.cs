using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Armonia.Framework;
using Armonia.Model;
using GarsalinSDK.Versioning;
using Xunit;

namespace Armonia.Tests
{
    /// <summary>
    /// The start-up pieces that run before any window and touch no WPF type, through the program's
    /// own classes. They change process-wide state (folders, singletons), so they run one at a time.
    /// The log writer manager, the culture host and the Host take the settings, whose window
    /// placement is a WPF type: they are followed through the code, not run here.
    /// </summary>
    [Collection("start-up")]
    public class StartupPieceTests
    {
        [Fact]
        public void AppInfoPutsTheFoldersUnderTheVendorAndReadsTheReleaseChannelMarker()
        {
            using AppData data = new AppData();
            ArmoniaAppInfo info = new ArmoniaAppInfo();

            Assert.Equal(Path.Combine(data.Folder, "AudioVendor", "UnknownApp"), info.AppDataDirectory);
            Assert.True(Directory.Exists(info.AppDataDirectory));
            Assert.Equal(info.Version.Major + 2, VersionHandler.GlobalVersion.Major);
            Assert.Equal(VersionType.Official, info.BuildType);

            string marker = Path.Combine(AppContext.BaseDirectory, "_armonia_rc.bin");
            File.WriteAllText(marker, "");
            try
            {
                Assert.Equal(VersionType.ReleaseCandidate, new ArmoniaAppInfo().BuildType);
            }
            finally
            {
                File.Delete(marker);
            }
        }

        [Fact]
        public void RecentFilesKeepOnlyProjectsOutsideTheExcludedFoldersNewestFirst()
        {
            using AppData data = new AppData();
            string excluded = Directory.CreateDirectory(Path.Combine(data.Folder, "AutoSaves")).FullName;
            string older = Touch(data.Folder, "older.paw4");
            string newer = Touch(data.Folder, "newer.paw3");
            RecentFileManager.Istance.SetExcludePaths(new List<string> { excluded });
            RecentFileManager.Istance.SetRecentStorePath(data.Folder);

            RecentFileManager.Istance.AddPath(older);
            RecentFileManager.Istance.AddPath(newer);
            RecentFileManager.Istance.AddPath(Touch(data.Folder, "notes.txt"));
            RecentFileManager.Istance.AddPath(Touch(excluded, "auto.paw4"));
            RecentFileManager.Istance.AddPath(older);

            Assert.Equal(new[] { older, newer }, RecentFileManager.Istance.Paths.Select(x => x.Path));
            string stored = File.ReadAllText(Path.Combine(data.Folder, "recents"));
            Assert.Contains("older.paw4", stored);
            Assert.DoesNotContain("auto.paw4", stored);
        }

        private static string Touch(string folder, string name)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, "");
            return path;
        }
    }
}
