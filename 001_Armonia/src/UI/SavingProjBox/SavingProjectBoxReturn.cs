namespace Armonia.UI.SavingProjBox
{
    /// <summary>
    /// Outcome of the saving-project box.
    /// </summary>
    public class SavingProjectBoxReturn
    {
        /// <summary>True when the user closed the box without saving.</summary>
        public bool Canceled { get; set; } = true;

        /// <summary>Whether the save succeeded; null while an asynchronous save runs.</summary>
        public bool? SaveSucceeded { get; set; }
    }
}
