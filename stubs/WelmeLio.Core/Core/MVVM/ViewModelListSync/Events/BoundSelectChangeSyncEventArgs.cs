// Replacement for the framework's synced-list selection change event (WelmeLio.Core.MVVM); called members only.
using System;
using WelmeLio.Core.MVVM.ViewModel.BoundTypesSync;

namespace WelmeLio.Core.MVVM.ViewModelListSync.Events
{
    public class BoundSelectChangeSyncEventArgs<TKey, TModel> : EventArgs
    {
        public BoundSelectChangeSyncEventArgs(ItemSelectSync<TKey, TModel> item)
        {
            Item = item;
        }

        /// <summary>The item whose selection changed.</summary>
        public ItemSelectSync<TKey, TModel> Item { get; }
    }
}
