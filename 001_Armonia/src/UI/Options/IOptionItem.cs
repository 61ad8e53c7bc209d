namespace Armonia.UI.Options
{
    using Caliburn.Micro;

    /// <summary>
    /// An item (tab) of an options group.
    /// </summary>
    public interface IOptionItem : IHaveDisplayName
    {
        /// <summary>Order of the item in its group, lowest first.</summary>
        int Priority { get; set; }
    }
}
