// Stand-in for the vendor SDK's wrapper of the networked-audio (Dante) native library: the library is never loaded, no flow or device is found.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GarsalinSDK.Wrapper.Audinate.Events;
using GarsalinSDK.Wrapper.Audinate.Models;

namespace GarsalinSDK.Wrapper.Audinate
{
    public class DanteApiManager
    {
        public static DanteApiManager Instance { get; } = new DanteApiManager();

        /// <summary>
        /// Always false: the native library is not part of this stand-in.
        /// </summary>
        public static bool IsNativeLibraryLoaded => false;

#pragma warning disable CS0067
        public event EventHandler<ValueEventArgs<AES67Flow>> AES67FlowAdded;
#pragma warning restore CS0067

        public bool IsInitialized { get; private set; }

        public void Initialize(object settings)
        {
            IsInitialized = true;
        }

        /// <summary>
        /// Starts discovery on <paramref name="interfaces"/>; false, nothing can be started.
        /// </summary>
        public bool Start(IEnumerable<string> interfaces) => false;

        public void Shutdown()
        {
            IsInitialized = false;
        }

        /// <summary>
        /// Writes the flows and devices the user created: there are none, so the file is empty.
        /// </summary>
        public bool ExportUserCreatedToFile(string path)
        {
            File.WriteAllText(path, string.Empty);
            return true;
        }

        public bool ExportUserCreatedToFile(StringBuilder data) => true;

        public bool ImportUserCreatedFromFile(string path) => File.Exists(path);

        public bool ImportUserCreatedFromFile(string[] lines) => true;

        public void ClearAllUserCreatedFlowsAndDevices()
        {
        }
    }
}
