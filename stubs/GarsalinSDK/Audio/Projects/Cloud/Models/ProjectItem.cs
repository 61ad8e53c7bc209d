// Stand-in for the vendor SDK's cloud project description.
using System.Collections.Generic;

namespace GarsalinSDK.Audio.Projects.Cloud.Models
{
    /// <summary>A cloud project with its descriptive data.</summary>
    public class ProjectItem : BaseItem
    {
        public string Company { get; set; }
        public string ContactCompany { get; set; }
        public string ContactEmail { get; set; }
        public string ContactName { get; set; }
        public string ContactPhone { get; set; }
        public bool IsInstallationMode { get; set; }
        public string LatLon { get; set; }
        public string Location { get; set; }
        public string Notes { get; set; }
        public List<VersionItem> Versions { get; } = new List<VersionItem>();
    }
}
