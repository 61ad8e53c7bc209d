// Stand-in for the vendor SDK's kind of project.

namespace GarsalinSDK.Audio.Entities.Enums
{
    /// <summary>The kind of project being edited.</summary>
    public enum ProjectMode
    {
        /// <summary>A project that is not an installation system; the mode a project starts in.</summary>
        Standard,
        Default = Standard,
        ExecutionOnline = Standard,
        Touring = Standard,
        Editing = Standard,

        /// <summary>An installation system project, deployed to the devices.</summary>
        Installation,
        Designing = Installation
    }
}
