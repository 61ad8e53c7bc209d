// Stand-in for the vendor SDK's read-only list that reports its changes.
using System.Collections.Generic;
using System.Collections.Specialized;

namespace GarsalinSDK.Collections.ObjectModel
{
    public interface IReadOnlyObservableList<out T> : IReadOnlyList<T>, INotifyCollectionChanged
    {
    }
}
