// Stand-in for the vendor SDK's entity model contract: the kind of an entity.
namespace GarsalinSDK.Entities
{
    /// <summary>The kind of an entity, which entities are created from.</summary>
    public interface IEntityModel
    {
        string Name { get; }
        string UniqueId { get; }

        IEntity CreateEntity(System.Guid id);
    }
}
