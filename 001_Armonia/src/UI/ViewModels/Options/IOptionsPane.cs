namespace Armonia.UI.ViewModels.Options
{
    using System;

    /// <summary>
    /// The options of the application.
    /// </summary>
    public interface IOptionsPane
    {
        /// <summary>Makes the group with the given identifier the one shown.</summary>
        void ActivateGroup(Guid groupId);
    }
}
