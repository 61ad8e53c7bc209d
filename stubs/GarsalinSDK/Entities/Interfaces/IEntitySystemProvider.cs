// Stand-in for the vendor SDK's contracts of a provider of the entity system.
namespace GarsalinSDK.Entities.Interfaces
{
    public interface IEntitySystemProvider
    {
        BaseEntitySystem EntitySystem { get; }
    }

    public interface IEntitySystemProvider<out TSystem> where TSystem : BaseEntitySystem
    {
        TSystem EntitySystem { get; }
    }
}
