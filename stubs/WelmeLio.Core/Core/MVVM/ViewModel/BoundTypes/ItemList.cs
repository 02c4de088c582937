// Replacement for the framework's bound list item (WelmeLio.Core.MVVM); called members only.
using WelmeLio.Core.Common;

namespace WelmeLio.Core.MVVM.ViewModel.BoundTypes
{
    /// <summary>A view item that wraps one model of a bound list.</summary>
    public class ItemList<T> : NotificationObject
    {
        public ItemList(T model)
        {
            Model = model;
        }

        public T Model { get; }
    }
}
