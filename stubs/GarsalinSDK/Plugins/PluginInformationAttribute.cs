// Stand-in for the vendor SDK's plugin description attribute.
using System;

namespace GarsalinSDK.Plugins
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginInformationAttribute : Attribute
    {
        public Guid Guid { get; }
    }
}
