// Stand-in for Caliburn.Micro's WPF platform AssemblySource: the assemblies searched for views.
using System.Reflection;

namespace Caliburn.Micro
{
    /// <summary>The assemblies the view locator searches.</summary>
    public static class AssemblySource
    {
        /// <summary>The searched assemblies, filled by the bootstrapper.</summary>
        public static readonly BindableCollection<Assembly> Instance = new BindableCollection<Assembly>();
    }
}
