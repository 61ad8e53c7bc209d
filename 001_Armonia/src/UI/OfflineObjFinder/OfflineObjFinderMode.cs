namespace Armonia.UI.OfflineObjFinder
{
    /// <summary>
    /// What the finder of offline objects looks for.
    /// </summary>
    public enum OfflineObjFinderMode
    {
        /// <summary>Entities whose device is offline.</summary>
        Entities,
    }
}
