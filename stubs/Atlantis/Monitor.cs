// Stand-in for the Atlantis native-helper library: its Monitor type (used to name the library's assembly).
namespace Atlantis
{
    /// <summary>Display monitor helper of the library; only its assembly is used by the project.</summary>
    public static class Monitor
    {
    }
}
