// Stand-in for the vendor SDK's view-model builder (plain stand-in: the SDK's entity detail view models are not here).
namespace GarsalinSDK.MVVM
{
    /// <summary>Builds the detail view model of a model object.</summary>
    public static class ViewModelBuilder
    {
        /// <summary>The detail view model of the instance; none exist in this stand-in, so null.</summary>
        public static object CreateFromInstance(object instance, object context)
        {
            return null;
        }
    }
}
