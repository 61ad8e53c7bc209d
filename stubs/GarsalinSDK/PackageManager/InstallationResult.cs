// Stand-in for the vendor SDK's outcome of a package installation.
namespace GarsalinSDK.PackageManager
{
    public class InstallationResult
    {
        public InstallationResult(bool result, bool restartRequired)
        {
            Result = result;
            RestartRequired = restartRequired;
        }

        public bool Result { get; }

        public bool RestartRequired { get; }
    }
}
