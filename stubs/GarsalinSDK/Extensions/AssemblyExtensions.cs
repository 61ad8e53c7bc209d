// Stand-in for the vendor SDK's assembly extension helpers.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace GarsalinSDK.Extensions
{
    public static class AssemblyExtensions
    {
        /// <summary>
        /// The cultures that have a satellite resource assembly of <paramref name="assembly"/> in a folder
        /// under the assembly's folder (named after the culture).
        /// </summary>
        public static IEnumerable<CultureInfo> GetAvailableLocalizationCultures(this Assembly assembly, SearchOption searchOption)
        {
            string folder = Path.GetDirectoryName(assembly.Location);
            string satellite = assembly.GetName().Name + ".resources.dll";
            var cultures = new List<CultureInfo>();
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return cultures;
            foreach (string file in Directory.EnumerateFiles(folder, satellite, searchOption))
            {
                try
                {
                    CultureInfo culture = CultureInfo.GetCultureInfo(Path.GetFileName(Path.GetDirectoryName(file)));
                    if (!cultures.Contains(culture))
                        cultures.Add(culture);
                }
                catch (CultureNotFoundException)
                {
                }
            }
            return cultures;
        }
    }
}
