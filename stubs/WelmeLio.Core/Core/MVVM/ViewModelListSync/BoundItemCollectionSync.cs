// Replacement for the framework's synced bound list (WelmeLio.Core.MVVM); called members only.
using System;
using System.Collections.Generic;
using WelmeLio.Core.MVVM.ViewModel.BoundTypesSync;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;

namespace WelmeLio.Core.MVVM.ViewModelListSync
{
    /// <summary>A selectable bound item collection whose view items are kept in step with a set of models identified by TKey.</summary>
    public class BoundItemCollectionSync<TKey, TModel, TItem> : BoundItemCollectionSelect<TModel, TItem> where TItem : ItemSelectSync<TKey, TModel>
    {
        public BoundItemCollectionSync(Func<TModel, TItem> funcCreate)
            : base(funcCreate)
        {
        }

        /// <summary>Replaces the items with items for the models; initialise runs on each new item.</summary>
        public void Load(IEnumerable<TModel> models, Action<TItem> initialise)
        {
            Clear();
            foreach (var model in models)
            {
                int index = Add(model);
                initialise?.Invoke(this[index]);
            }
        }

        /// <summary>Removes the items whose key is among the keys; returns how many were removed.</summary>
        public int RemoveAll(IEnumerable<TKey> keys)
        {
            var setKeys = new HashSet<TKey>(keys);
            int removed = 0;
            for (int index = Count - 1; index >= 0; index--)
            {
                if (setKeys.Contains(this[index].Key))
                {
                    RemoveAt(index);
                    removed++;
                }
            }
            return removed;
        }
    }
}
