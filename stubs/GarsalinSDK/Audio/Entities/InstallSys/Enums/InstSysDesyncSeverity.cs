// Stand-in for the vendor SDK's how far an installed system differs from the project.

namespace GarsalinSDK.Audio.Entities.InstallSys.Enums
{
    /// <summary>How far the installed system differs from the open project.</summary>
    public enum InstSysDesyncSeverity
    {
        Equals,
        Differs,
        ArmoniaInvalid
    }
}
