namespace Armonia.UI.Shell
{
    using System;
    using Caliburn.Micro;

    /// <summary>
    /// A pane of the shell (the workspace or the details of an entity).
    /// </summary>
    public interface IShellPane : IScreen
    {
        /// <summary>Identifier of the pane; for details, the entity's identifier.</summary>
        Guid Guid { get; }
    }
}
