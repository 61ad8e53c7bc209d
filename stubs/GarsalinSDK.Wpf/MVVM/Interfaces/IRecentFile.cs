// Stand-in for the vendor SDK's recent file entry contract (implemented by the application).
using System;

namespace GarsalinSDK.MVVM.Interfaces
{
    /// <summary>A recently opened file or folder.</summary>
    public interface IRecentFile
    {
        /// <summary>The path.</summary>
        string Path { get; }

        /// <summary>When it was last opened.</summary>
        DateTime LastOpenedDateTime { get; }

        /// <summary>True for a folder.</summary>
        bool IsDirectory { get; }
    }
}
