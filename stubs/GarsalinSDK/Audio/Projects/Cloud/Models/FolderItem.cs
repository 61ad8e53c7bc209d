// Stand-in for the vendor SDK's cloud project folder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarsalinSDK.Audio.Projects.Cloud.Models
{
    /// <summary>A folder of the cloud project tree.</summary>
    public class FolderItem : BaseItem
    {
        public List<BaseItem> Children { get; } = new List<BaseItem>();

        /// <summary>Finds an item by id in this folder or below it; null when absent.</summary>
        public BaseItem Find(Guid id)
        {
            foreach (var child in Children)
            {
                if (child.ID == id)
                    return child;
                var found = (child as FolderItem)?.Find(id);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
