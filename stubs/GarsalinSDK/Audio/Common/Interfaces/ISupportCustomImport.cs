// Stand-in for the vendor SDK's entity that imports presets of its own formats.

namespace GarsalinSDK.Audio.Common.Interfaces
{
    /// <summary>An entity that can import presets in formats of its own.</summary>
    public interface ISupportCustomImport
    {
        string CustomImportDialogFilter { get; }
        bool CustomImport(string path, out bool conversionFailed, out string message);
    }
}
