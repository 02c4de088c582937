// Replacement for the framework's selectable item of a synced list (WelmeLio.Core.MVVM); called members only.
using WelmeLio.Core.Collections.List.Record.Interface;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;

namespace WelmeLio.Core.MVVM.ViewModel.BoundTypesSync
{
    /// <summary>A selectable view item of a list synced with models identified by TKey.</summary>
    public class ItemSelectSync<TKey, TModel> : ItemSelect<TModel>
    {
        public ItemSelectSync(TModel model)
            : base(model)
        {
        }

        /// <summary>The key of the model (its list item ID); default when the model has none.</summary>
        public TKey Key => Model is IListItem<TKey> listItem ? listItem.ID : default;
    }
}
