// Stand-in for the vendor SDK's localizable conductor.
using Caliburn.Micro;

namespace GarsalinSDK.MVVM.Windows
{
    /// <summary>A conductor of <typeparamref name="T" /> items.</summary>
    public class LocalizableConductor<T> : Conductor<T> where T : class
    {
        /// <summary>Conductors of several items.</summary>
        public new static class Collection
        {
            /// <summary>Conducts its items one at a time: closing the active item activates the next one.</summary>
            public class Sequential : Conductor<T>.Collection.OneActive
            {
            }
        }
    }
}
