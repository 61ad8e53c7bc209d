// Stand-in for the vendor SDK's export and import of the installed-system settings folder of a project.
using System.Collections.Generic;
using GarsalinSDK.Entities;

namespace GarsalinSDK.Audio.Entities.InstallSys
{
    /// <summary>Writes and reads the installed-system settings kept in a project folder.</summary>
    public static class InstallationSystemHelper
    {
        public static bool ExportToFolder(string folder, TotalConfigurationStatus configuration, List<IEntity> entities)
        {
            System.IO.Directory.CreateDirectory(folder);
            return true;
        }

        public static void ImportProjectInfoFromFolder(string folder)
        { }

        public static bool ImportFromFolder(string folder)
        {
            return System.IO.Directory.Exists(folder);
        }
    }
}
