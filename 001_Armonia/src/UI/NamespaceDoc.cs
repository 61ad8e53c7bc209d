// Namespaces that the program's files import but whose own types are not part of this source:
// each keeps a NamespaceDoc marker (the documentation convention for a namespace) so that the
// imports resolve.

namespace Armonia.UI.About
{
    /// <summary>The about box (its view model is in Armonia.UI.ViewModels.About).</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Armonia.UI.Exceptions
{
    /// <summary>Exceptions of the user interface.</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Armonia.UI.Notifications.Info
{
    /// <summary>Informations shown by the notification center.</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Armonia.UI.ShortcutsMap
{
    /// <summary>The map of the keyboard shortcuts.</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Armonia.UI.ViewModels.ExportPreset
{
    /// <summary>View models of the preset export.</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Armonia.UI.ViewModels.MessageBox
{
    /// <summary>View models of the program's message boxes.</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Armonia.UI.ViewModels.Misc.Settings
{
    /// <summary>View models of the miscellaneous settings.</summary>
    internal static class NamespaceDoc
    {
    }
}
