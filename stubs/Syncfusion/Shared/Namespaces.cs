// Stand-in for the vendor's namespaces the project imports without using a type from them.
namespace Syncfusion.UI.Xaml.ScrollAxis
{
    /// <summary>Keeps the imported namespace present.</summary>
    internal static class NamespaceAnchor { }
}

namespace Syncfusion.Windows.Shared.Resources
{
    /// <summary>Keeps the imported namespace present.</summary>
    internal static class NamespaceAnchor { }
}
