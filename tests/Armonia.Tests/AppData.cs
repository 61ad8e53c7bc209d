using System;
using System.IO;

namespace Armonia.Tests
{
    /// <summary>
    /// Points the per-user folders at a fresh temporary folder, so the program's folders and
    /// settings are made there.
    /// </summary>
    internal sealed class AppData : IDisposable
    {
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "armonia-" + Guid.NewGuid().ToString("N"));

        public AppData()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
            Environment.SetEnvironmentVariable("HOME", Folder);
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
