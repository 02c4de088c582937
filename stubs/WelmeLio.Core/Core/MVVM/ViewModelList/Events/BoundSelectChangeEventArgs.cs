// Replacement for the framework's selection change event (WelmeLio.Core.MVVM); called members only.
using System;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;

namespace WelmeLio.Core.MVVM.ViewModelList.Events
{
    public class BoundSelectChangeEventArgs<TModel> : EventArgs
    {
        public BoundSelectChangeEventArgs(ItemSelect<TModel> item)
        {
            Item = item;
        }

        /// <summary>The item whose selection changed.</summary>
        public ItemSelect<TModel> Item { get; }
    }
}
