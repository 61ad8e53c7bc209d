// Stand-in for the vendor SDK's audio namespaces the project imports without using a type from them.
namespace GarsalinSDK.Audio.AutoTests
{
    /// <summary>Keeps the imported namespace present.</summary>
    internal static class NamespaceAnchor { }
}

namespace GarsalinSDK.Audio.Catalog
{
    /// <summary>Keeps the imported namespace present.</summary>
    internal static class NamespaceAnchor { }
}

namespace GarsalinSDK.Audio.Common.Enumerations
{
    /// <summary>Keeps the imported namespace present.</summary>
    internal static class NamespaceAnchor { }
}

namespace GarsalinSDK.Audio.Common.Equalizers.Advanced.Catalog.Convertors
{
    /// <summary>Keeps the imported namespace present.</summary>
    internal static class NamespaceAnchor { }
}

namespace GarsalinSDK.Audio.Common.Helper
{
    /// <summary>Keeps the imported namespace present.</summary>
    internal static class NamespaceAnchor { }
}

namespace GarsalinSDK.Audio.Entities.Extensions
{
    /// <summary>Keeps the imported namespace present.</summary>
    internal static class NamespaceAnchor { }
}

namespace GarsalinSDK.Audio.Entities.Status.Presets
{
    /// <summary>Keeps the imported namespace present.</summary>
    internal static class NamespaceAnchor { }
}

namespace GarsalinSDK.Audio.EntitiesV3.AutoTests
{
    /// <summary>Keeps the imported namespace present.</summary>
    internal static class NamespaceAnchor { }
}

namespace GarsalinSDK.Audio.Model
{
    /// <summary>Keeps the imported namespace present.</summary>
    internal static class NamespaceAnchor { }
}

namespace GarsalinSDK.Audio.Projects.Cloud.Common
{
    /// <summary>Keeps the imported namespace present.</summary>
    internal static class NamespaceAnchor { }
}

namespace GarsalinSDK.Audio.Projects.Entities
{
    /// <summary>Keeps the imported namespace present.</summary>
    internal static class NamespaceAnchor { }
}

namespace GarsalinSDK.Audio.Projects.Extensions
{
    /// <summary>Keeps the imported namespace present.</summary>
    internal static class NamespaceAnchor { }
}

namespace GarsalinSDK.Audio.WiDSP.WirelessNetwork
{
    /// <summary>Keeps the imported namespace present.</summary>
    internal static class NamespaceAnchor { }
}

namespace GarsalinSDK.Audio.Windows.Status.Converters
{
    /// <summary>Keeps the imported namespace present.</summary>
    internal static class NamespaceAnchor { }
}
