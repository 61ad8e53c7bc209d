// Stand-in for the vendor SDK's component implementations (its namespace is imported by the program; no member is used).
namespace GarsalinSDK.Model.Entities.Component.Impl
{
    public static class ComponentImplementations
    {
    }
}
