namespace Armonia.UI.ViewModels.Options
{
    using Armonia.UI.Options;

    /// <summary>
    /// Base of the option items: ReadOption loads the stored values, WriteOption stores the
    /// edited ones.
    /// </summary>
    public class OptionItem : ArmoniaScreen, IOptionItem
    {
        public int Priority { get; set; }

        /// <summary>Loads the values from the settings, discarding unsaved edits.</summary>
        public virtual void ReadOption()
        {
        }

        /// <summary>Stores the edited values.</summary>
        public virtual void WriteOption()
        {
        }
    }
}
