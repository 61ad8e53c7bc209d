// Stand-in for the vendor SDK's read-only view of a Caliburn bindable collection.
using System.Collections.ObjectModel;
using Caliburn.Micro;
using GarsalinSDK.Collections.ObjectModel;

namespace GarsalinSDK.MVVM.Windows.Collections
{
    /// <summary>A read-only, change-notifying view of a <see cref="BindableCollection{T}" />.</summary>
    public class ReadOnlyCaliburnBindableCollection<T> : ReadOnlyObservableCollection<T>, IReadOnlyObservableList<T>
    {
        /// <summary>Wraps the collection.</summary>
        public ReadOnlyCaliburnBindableCollection(BindableCollection<T> collection)
            : base(collection)
        {
        }
    }
}
