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
        string ContactCompany { get; set; }
        string ContactEmail { get; set; }
        string ContactName { get; set; }
        string ContactPhone { get; set; }
        bool ExcludeLocalHost { get; set; }
        bool IsCloudProject { get; set; }
        bool IsShownViewsHostTab { get; set; }
        DateTime LastModifiedDateTime { get; set; }
        string ProjectCompany { get; set; }
        Guid ProjectFolderId { get; set; }
        Guid ProjectId { get; }
        string ProjectLatLon { get; set; }
        string ProjectLocation { get; set; }
        string ProjectName { get; set; }
        string ProjectNotes { get; set; }
        string ProjectType { get; set; }
        Guid ProjectVersionId { get; }
        bool ViewsHostsIsSortAsc { get; set; }
        int ViewsHostsSort { get; set; }

        event EventHandler<ValueChangedEventArgs<bool>> IsCloudProjectChanged;
        event EventHandler<ValueChangedEventArgs<Guid>> ProjectIdChanged;
        event EventHandler<ValueChangedEventArgs<string>> ProjectNameChanged;
        event EventHandler<ValueChangedEventArgs<Guid>> ProjectVersionIdChanged;
    }
}
