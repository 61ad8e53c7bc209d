namespace Armonia.UI
{
    /// <summary>
    /// The program's host application as seen by its services.
    /// </summary>
    public interface IArmoniaHostApplication
    {
        /// <summary>Folder of the project templates.</summary>
        string TemplatesDirectory { get; }
    }
}
