// Stand-in for the vendor SDK's cloud projects manager. Plain stand-in: there is no cloud, every request answers "no connection".
using System;
using System.IO;
using System.Threading.Tasks;
using GarsalinSDK.Audio.Projects.Cloud.EventsArgs;
using GarsalinSDK.Audio.Projects.Cloud.Models;
using GarsalinSDK.Audio.Projects.Enums;
using GarsalinSDK.WebSDK.CloudProjects.Enums;

namespace GarsalinSDK.Audio.Projects.Cloud
{
    /// <summary>
    /// Cloud projects. This stand-in has no cloud: downloads answer NoConnection and saves fail.
    /// </summary>
    public class CloudProjectsManager : IOnlineOfflineProvider, IProvideProjectCollaborators
    {
        /// <summary>Outcome of a project download.</summary>
        public enum GetProjectFileResult
        {
            Error,
            NotFound,
            NoConnection,
            EmptyProject
        }

        /// <summary>A downloaded project file and its cloud data.</summary>
        public class GetProjectFileData
        {
            public GetProjectFileResult OperationResult { get; set; }
            public string FilePath { get; set; }
            public ProjectItem ProjectInfo { get; set; }
            public VersionItem CurrentVersion { get; set; }
            public Guid ParentFolderId { get; set; }
        }

        public static CloudProjectsManager Istance { get; } = new CloudProjectsManager();

        public FolderItem RootFolder { get; } = new FolderItem();

        public event EventHandler<RefreshCloudDesyncEventArgs> Desynchronized;
        public event EventHandler<ProjectVersionSaveResult> ProjectSaved;

        /// <summary>The folder that holds the local copies of cloud projects (none are made in this stand-in).</summary>
        public static string SetLocalCloudPath(object host)
        {
            return Path.Combine(Path.GetTempPath(), "CloudProjects");
        }

        public Task<GetProjectFileData> GetProjectFile(Guid projectId, Guid? versionId)
        {
            return Task.FromResult(new GetProjectFileData { OperationResult = GetProjectFileResult.NoConnection });
        }

        public Task<ProjectVersionSaveResult> SaveVersion(string path, string versionName, bool overwrite, ProjectVersionFileFormat format)
        {
            var result = new ProjectVersionSaveResult { Result = SaveProjectVersionResultState.Faulted };
            ProjectSaved?.Invoke(this, result);
            return Task.FromResult(result);
        }
    }
}
