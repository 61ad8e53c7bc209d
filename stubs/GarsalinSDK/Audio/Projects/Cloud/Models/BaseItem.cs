// Stand-in for the vendor SDK's item (folder or project) of the cloud project tree.
using System;

namespace GarsalinSDK.Audio.Projects.Cloud.Models
{
    /// <summary>An item of the cloud project tree.</summary>
    public class BaseItem
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public DateTime LastModifiedDateTime { get; set; }
    }
}
