// Stand-in for the vendor SDK's project information provider (identity, name and contact data of the open project).
using System;
using GarsalinSDK.ComponentModel;

namespace GarsalinSDK.Audio.Projects.Interfaces
{
    /// <summary>
    /// Identity and descriptive data of the open project.
    /// </summary>
    public interface IProvideProjectInfos
    {
        bool IsCloudProject { get; set; }
        bool IsShownViewsHostTab { get; set; }
        Guid ProjectId { get; }
        string ProjectName { get; set; }
        Guid ProjectVersionId { get; }

        event EventHandler<ValueChangedEventArgs<bool>> IsCloudProjectChanged;
        event EventHandler<ValueChangedEventArgs<string>> ProjectNameChanged;
    }
}
