// Stand-in for the vendor SDK's plugin that adapts its saved status when a template is loaded.
using System.Collections.Generic;
using GarsalinSDK.Entities;
using GarsalinSDK.Plugins;

namespace GarsalinSDK.Audio.Projects.Status
{
    /// <summary>A plugin that adapts its saved status when a project template is loaded.</summary>
    public interface ICanLoadTemplate
    {
        Plugin Plugin { get; }
        void PrepareStatus(IReadOnlyDictionary<string, string> newGuidsMap, BaseStatus status, bool resetActualSystem);
    }
}
