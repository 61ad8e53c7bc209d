// Stand-in for the vendor SDK's entity that adapts itself after a template load.
using System.Collections.Generic;
using GarsalinSDK.Entities;

namespace GarsalinSDK.Audio.Entities.Interfaces
{
    /// <summary>An entity that adapts itself after a project template is loaded.</summary>
    public interface IRequireTemplateAdjustments : IEntity
    {
        void HandleTemplatePostOperation(BaseStatus status, IDictionary<string, string> newGuidsMap);
    }
}
