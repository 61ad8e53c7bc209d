namespace Armonia.UI
{
    using Armonia.UI.OfflineObjFinder;

    /// <summary>
    /// Creates the finder of offline objects.
    /// </summary>
    public delegate OfflineObjFinderViewModel CreateOfflineObjectFinder();
}
