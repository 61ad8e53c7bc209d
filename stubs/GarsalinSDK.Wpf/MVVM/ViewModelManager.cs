// Stand-in for the vendor SDK's registry of built view models (plain stand-in: no view model is built here).
namespace GarsalinSDK.MVVM
{
    /// <summary>Keeps track of the built view models.</summary>
    public static class ViewModelManager
    {
        /// <summary>Forgets the id removed last, so a view model for it can be built again; nothing is tracked here.</summary>
        public static void ResetLastRemovedGuid()
        {
        }
    }
}
