namespace Armonia.UI
{
    /// <summary>
    /// Order in which the shell adds the entities of the discovered devices.
    /// </summary>
    public enum RemoteEntitySortBy
    {
        /// <summary>In discovery order.</summary>
        None,

        /// <summary>By device type, so the devices of one model come together.</summary>
        Type,
    }
}
