// Stand-in for the vendor SDK's plugin description attribute.
using System;

namespace GarsalinSDK.Plugins
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginInformationAttribute : Attribute
    {
        public PluginInformationAttribute(string guid, string name)
        {
            Guid = new Guid(guid);
            Name = name;
        }

        public Guid Guid { get; }

        public string Name { get; }
    }
}
