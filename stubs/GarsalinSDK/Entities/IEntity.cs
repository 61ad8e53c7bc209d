// Stand-in for the vendor SDK's entity contract: an item of the workspace.
using System;

namespace GarsalinSDK.Entities
{
    /// <summary>An item of the workspace.</summary>
    public interface IEntity : IComponentContainer
    {
        IEntityModel Model { get; }

        /// <summary>A short description of the entity for log lines.</summary>
        string GetLogInfos();

        Guid Id { get; }
        string Name { get; }
    }
}
