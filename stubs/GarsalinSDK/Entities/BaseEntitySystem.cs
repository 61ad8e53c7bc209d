// Stand-in for the vendor SDK's base of an entity system (the audio system derives from it).
namespace GarsalinSDK.Entities
{
    public abstract class BaseEntitySystem
    {
    }
}
