namespace Armonia.UI
{
    using System.Windows.Input;

    /// <summary>
    /// Application-wide routed commands; App binds them on every window.
    /// </summary>
    public static class UICommands
    {
        #region Commands

        /// <summary>Shows the details of an entity; the parameter is the entity, or a list of the entity and a sub page.</summary>
        public static readonly RoutedUICommand ShowEntityDetails = new RoutedUICommand("Show details", nameof(ShowEntityDetails), typeof(UICommands));

        /// <summary>Shows the details of an entity from one of its widgets.</summary>
        public static readonly RoutedUICommand ShowEntityDetailsFromWidget = new RoutedUICommand("Show details", nameof(ShowEntityDetailsFromWidget), typeof(UICommands));

        /// <summary>Selects an entity in the workspace.</summary>
        public static readonly RoutedUICommand SelectEntityInWorkspace = new RoutedUICommand("Select in workspace", nameof(SelectEntityInWorkspace), typeof(UICommands));

        #endregion
    }
}
