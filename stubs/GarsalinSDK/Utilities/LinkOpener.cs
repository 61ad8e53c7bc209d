// Stand-in for the vendor SDK's link opener: hands a path or address to the system's default program.
using System;
using System.Diagnostics;

namespace GarsalinSDK.Utilities
{
    public static class LinkOpener
    {
        public static bool TryOpenPath(string path)
        {
            try
            {
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true })?.Dispose();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
