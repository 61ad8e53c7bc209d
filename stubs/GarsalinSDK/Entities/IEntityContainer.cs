// Stand-in for the vendor SDK's contract of an entity that holds other entities (a rack).
namespace GarsalinSDK.Entities
{
    public interface IEntityContainer
    {
        System.Collections.Generic.IEnumerable<IEntity> Entities { get; }
    }
}
