// Stand-in for the vendor SDK's serialization binder: finds a written type by its name whatever the assembly version.
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Serialization;

namespace GarsalinSDK.Serialization
{
    public class VersionAgnosticSerializationBinder : ISerializationBinder
    {
        private static readonly string[] s_allowedAssemblies = { "GarsalinSDK", "Armonia", "System.Private.CoreLib" };

        public static VersionAgnosticSerializationBinder Default { get; } = new VersionAgnosticSerializationBinder();

        /// <summary>
        /// The loaded type named <paramref name="typeName"/> in the assembly named <paramref name="assemblyName"/>
        /// (version left out); only the SDK's, the program's and the core library's types are accepted.
        /// </summary>
        public Type BindToType(string assemblyName, string typeName)
        {
            string name = new AssemblyName(assemblyName).Name;
            if (!s_allowedAssemblies.Any(x => name.StartsWith(x, StringComparison.Ordinal)))
                throw new InvalidOperationException($"Type {typeName} of {name} is not accepted.");
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.GetName().Name == name) ?? Assembly.Load(name);
            return assembly.GetType(typeName, true);
        }

        public void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            assemblyName = serializedType.Assembly.GetName().Name;
            typeName = serializedType.FullName;
        }
    }
}
