// Replacement for the framework's selectable bound item collection (WelmeLio.Core.MVVM); called members only.
using System;
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;

namespace WelmeLio.Core.MVVM.ViewModelList.Embellisher
{
    /// <summary>A bound item collection whose items can be selected.</summary>
    public class BoundItemCollectionSelect<TModel, TItem> : BoundItemCollection<TModel, TItem> where TItem : ItemSelect<TModel>
    {
        public BoundItemCollectionSelect(Func<TModel, TItem> funcCreate)
            : base(funcCreate)
        {
        }

        public BoundItemCollectionSelect(Func<TModel, TItem> funcCreate, IEqualityComparer<TModel> equalityComparer)
            : base(funcCreate, equalityComparer)
        {
        }

        public int SelectedCount => this.Count(item => item.IsSelected);

        /// <summary>The models of the selected items, in list order.</summary>
        public IEnumerable<TModel> GetSelectedItems()
        {
            return this.Where(item => item.IsSelected).Select(item => item.Model).ToList();
        }
    }
}
