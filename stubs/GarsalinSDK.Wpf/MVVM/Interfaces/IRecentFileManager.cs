// Stand-in for the vendor SDK's recent files contract (implemented by the application).
using GarsalinSDK.Collections.Threading;

namespace GarsalinSDK.MVVM.Interfaces
{
    /// <summary>The list of recently opened files.</summary>
    public interface IRecentFileManager
    {
        /// <summary>The recent files.</summary>
        ThreadSafeReadOnlyList<IRecentFile> Paths { get; }

        /// <summary>Records an opened path.</summary>
        void AddPath(string path);
    }
}
