// Stand-in for the vendor SDK's plugin manager: finds plugin types in the assemblies of a folder; activates none.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace GarsalinSDK.Plugins
{
    public static class PluginManager
    {
        public static event EventHandler<PluginFoundEventArgs> PluginFound;

#pragma warning disable CS0067
        public static event EventHandler<PluginActivatedEventArgs> PluginActivated;
#pragma warning restore CS0067

        /// <summary>
        /// The plugins running in the application; none is activated in this stand-in.
        /// </summary>
        public static IReadOnlyList<Plugin> ActivePlugins { get; } = Array.Empty<Plugin>();

        /// <summary>
        /// The concrete types deriving from <typeparamref name="T"/> in the assemblies of <paramref name="directory"/>;
        /// <paramref name="errors"/> tells the assemblies that could not be read.
        /// </summary>
        public static IEnumerable<PluginToken> FindPlugins<T>(string directory, out List<string> errors) where T : Plugin
        {
            errors = new List<string>();
            var tokens = new List<PluginToken>();
            if (!System.IO.Directory.Exists(directory))
                return tokens;
            foreach (string file in System.IO.Directory.EnumerateFiles(directory, "*.dll", SearchOption.AllDirectories))
            {
                try
                {
                    foreach (Type type in Assembly.LoadFrom(file).GetExportedTypes().Where(x => typeof(T).IsAssignableFrom(x) && !x.IsAbstract))
                    {
                        var token = new PluginToken
                        {
                            Guid = type.GUID,
                            Name = type.Name,
                            Version = type.Assembly.GetName().Version,
                            BaseType = type.BaseType,
                        };
                        tokens.Add(token);
                        PluginFound?.Invoke(null, new PluginFoundEventArgs(token));
                    }
                }
                catch (Exception exception)
                {
                    errors.Add($"{file}: {exception.Message}");
                }
            }
            return tokens;
        }
    }
}
