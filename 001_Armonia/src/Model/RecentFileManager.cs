namespace Armonia.Model
{
    using Newtonsoft.Json;
    using GarsalinSDK.Collections.Threading;
    using GarsalinSDK.Extensions;
    using GarsalinSDK.MVVM.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Represents a recent file
    /// </summary>
    public class RecentFile : IRecentFile
    {
        /// <summary>
        /// Gets a string representing the <see cref="RecentFile"/> path.
        /// </summary>
        /// <value>
        /// A string representing the <see cref="RecentFile"/> path.
        /// </value>
        public string Path { get; private set; }

        /// <summary>
        /// Gets a dateTime value representing when the Path of <see cref="RecentFile"/> was last opened by the user.
        /// </summary>
        /// <value>
        /// A dateTime value representing when the Path was last opened by the user.
        /// </value>
        public DateTime LastOpenedDateTime { get; private set; }

        /// <summary>
        /// Gets a boolean value that indicates if the path is a directory.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this <see cref="RecentFile"/> is directory; otherwise, <c>false</c>.
        /// </value>
        public bool IsDirectory { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecentFile"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="lastOpenedDateTime">The last opened date time.</param>
        /// <param name="isDirectory">if set to <c>true</c> [is directory].</param>
        public RecentFile(string path, DateTime lastOpenedDateTime, bool isDirectory = false)
        {
            this.Path = path;
            this.LastOpenedDateTime = lastOpenedDateTime;
            this.IsDirectory = isDirectory;
        }
    }

    /// <summary>
    /// Represents a recent file manager.
    /// </summary>
    public class RecentFileManager : IRecentFileManager
    {
        /// <summary>
        /// The instance
        /// </summary>
        private static RecentFileManager m_istance;

        /// <summary>
        /// The maximum number of entries to store locally
        /// </summary>
        private const int MAX_HISTORY = 150;

        /// <summary>
        /// The history file name
        /// </summary>
        private const string HISTORY_FILE_NAME = @"recents";

        #region Properties

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static RecentFileManager Istance
        {
            get
            {
                // Lazy creation without locking; two threads reaching this first at the same
                // moment could each construct an instance.
                return m_istance ?? (m_istance = new RecentFileManager());
            }
        }

        /// <summary>
        /// Gets the read only list of recent projects.
        /// </summary>
        /// <value>
        /// The read only list of recent projects.
        /// </value>
        public ThreadSafeReadOnlyList<IRecentFile> Paths { get; private set; }
        #endregion Properties

        /// <summary>
        /// The proper historical file name.
        /// </summary>
        private string m_recentPath;

        /// <summary>
        /// The proper list of latest projects which is not exposed because don't want to allow setting, but allow adding, removing, and clearing.
        /// </summary>
        private readonly ThreadSafeList<IRecentFile> m_lastProjects;
        private List<string> m_excludePaths;


        /// <summary>
        /// Initializes a new instance of the <see cref="RecentFileManager" /> class.
        /// </summary>
        private RecentFileManager()
        {
            this.m_lastProjects = new ThreadSafeList<IRecentFile>();
            this.Paths = this.m_lastProjects.AsReadOnly();
        }

        public void SetRecentStorePath(string basePAth)
        {
            // The history always lives in a file named recents under the given base folder, and it
            // is loaded immediately.
            this.m_recentPath = System.IO.Path.Combine(basePAth, HISTORY_FILE_NAME);
            this.load();
        }

        public void SetExcludePaths(List<string> excludePaths)
        {
            this.m_excludePaths = excludePaths;
        }

        /// <summary>
        /// Loads the last recent projects.
        /// </summary>
        private void load()
        {
            try
            {
                // When no history file exists, an empty one is written so later loads find a valid
                // file.
                if (!File.Exists(this.m_recentPath))
                {
                    this.store();
                }
                else
                {
                    RecentFilesWrapper recentFilesWrapper = JsonConvert.DeserializeObject<RecentFilesWrapper>(File.ReadAllText(this.m_recentPath));

                    if (recentFilesWrapper != null)
                    {
                        // Keeping only the existing, not excluded files and the existing directories.
                        foreach (RecentFile recentFile in recentFilesWrapper.RecentFiles)
                        {
                            string path = recentFile.Path;
                            // Excluded prefixes filter only files; a directory under an excluded
                            // prefix is still kept because the directory branch does not check
                            // exclusions. SetExcludePaths must be called before
                            // SetRecentStorePath, otherwise m_excludePaths is null, the exception
                            // is swallowed and the list loads empty.
                            if (File.Exists(path) && !this.m_excludePaths.Any(p => path.StartsWith(p)))
                            {
                                this.m_lastProjects.Add(new RecentFile(path, recentFile.LastOpenedDateTime, false));
                            }
                            else if (Directory.Exists(path))
                            {
                                this.m_lastProjects.Add(new RecentFile(path, recentFile.LastOpenedDateTime, true));
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Nothing much to do, if it fails, it fails.
            }
        }

        /// <summary>
        /// Stores this instance.
        /// </summary>
        private void store()
        {
            var recentFileWrapper = new RecentFilesWrapper
            {
                RecentFiles = this.m_lastProjects.Take(MAX_HISTORY).ToArray<RecentFile>(),
            };

            // The whole file is rewritten on each store; it is not appended to.
            File.WriteAllText(this.m_recentPath, JsonConvert.SerializeObject(recentFileWrapper));
        }

        /// <summary>
        /// Adds the path.
        /// </summary>
        /// <param name="path">The path.</param>
        public void AddPath(string path)
        {
            // We don't want to add empty values.
            if (string.IsNullOrWhiteSpace(path) || this.m_excludePaths.Any(path.StartsWith))
            {
                return;
            }

            if (File.Exists(path))
            {
                FileInfo fileInfo = new FileInfo(path);
                // Only project files with these extensions are recorded, compared
                // case-insensitively; templates, model lists and packages are skipped.
                if (!fileInfo.Extension.EqualsAny(StringComparison.OrdinalIgnoreCase, ".pawx", ".paw3", ".paw4"))
                {
                    return;
                }
            }
            else if (!Directory.Exists(path))
            {
                return;
            }

            using (var readLock = ReaderWriterLockSlimExtensions.CreateUpgradeableReadToken(this.m_lastProjects.Lock))
            {
                // The lock is held across remove, insert and store so another thread cannot
                // interleave between deduplication and the write to disk.
                readLock.Acquire();
                // We don't want to add duplicate values in the Paths list.
                this.m_lastProjects.RemoveRange(this.m_lastProjects.Where(item => path.Equals(item.Path, StringComparison.InvariantCultureIgnoreCase)).ToList());

                // Inserting at index 0 keeps the list ordered newest first, which is what store
                // relies on when truncating.
                this.m_lastProjects.Insert(0, new RecentFile(path, DateTime.Now, Directory.Exists(path)));

                // Store the new indication.
                this.store();
            }
        }

        /// <summary>
        /// Removes the path.
        /// </summary>
        /// <param name="path">The path.</param>
        public void RemovePath(string path)
        {
            using (var readLock = ReaderWriterLockSlimExtensions.CreateUpgradeableReadToken(this.m_lastProjects.Lock))
            {
                readLock.Acquire();
                this.m_lastProjects.RemoveRange(this.m_lastProjects.Where(item => path.Equals(item.Path, StringComparison.InvariantCultureIgnoreCase)).ToList());

                // Store the new indication.
                this.store();
            }
        }
        /// <summary>
        /// Removes the recent files.
        /// </summary>
        public void RemoveRecentFiles()
        {
            using (var readLock = ReaderWriterLockSlimExtensions.CreateUpgradeableReadToken(this.m_lastProjects.Lock))
            {
                readLock.Acquire();
                // Only file entries are cleared; directory entries stay in the list and in the
                // stored file.
                this.m_lastProjects.RemoveRange(this.m_lastProjects.Where(item => !item.IsDirectory).ToList());

                // Store the new indication.
                this.store();
            }
        }

        /// <summary>
        /// A wrapper of <see cref="RecentFile[]"/> used to serialize recent files in JSON and deserialize them
        /// </summary>
        protected internal class RecentFilesWrapper
        {
            /// <summary>
            /// The file of recently opened projects.
            /// </summary>
            public RecentFile[] RecentFiles { get; set; }
        }
    }
}
