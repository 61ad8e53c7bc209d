// Stand-in for the vendor SDK's namespaces the project imports without using a type from them.
namespace GarsalinSDK.MVVM.BaseImplementations.EventArguments
{
    /// <summary>Keeps the imported namespace present.</summary>
    internal static class NamespaceAnchor { }
}

namespace GarsalinSDK.MVVM.BaseImplementations.Options
{
    /// <summary>Keeps the imported namespace present.</summary>
    internal static class NamespaceAnchor { }
}
