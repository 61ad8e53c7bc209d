// Stand-in for the vendor SDK's result of a cloud project save.
using System;
using GarsalinSDK.Audio.Projects.Enums;

namespace GarsalinSDK.Audio.Projects.Cloud.EventsArgs
{
    /// <summary>Result of saving a project version.</summary>
    public class ProjectVersionSaveResult : EventArgs
    {
        public SaveProjectVersionResultState Result { get; set; }
    }
}
