// Replacement for the framework's untyped selectable list contract (WelmeLio.Core.MVVM); called members only.
using System.Collections;

namespace WelmeLio.Core.MVVM.Interface
{
    /// <summary>A list of selectable view items a list box shows, whatever their type: takes the list box's selection into the items.</summary>
    public interface IListCollectionSelect
    {
        /// <summary>Selects the added items and deselects the removed ones.</summary>
        void UpdateVirtualisedViewItems(IList added, IList removed);

        /// <summary>Sets the selection of every item that is not one of the given items.</summary>
        void UpdateViewItemsNotIn(IList items, bool syncItems);
    }
}
