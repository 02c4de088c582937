// Replacement for the framework's check change event (WelmeLio.Core.MVVM); called members only.
using System;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;

namespace WelmeLio.Core.MVVM.ViewModelList.Events
{
    public class BoundCheckChangeEventArgs<TModel> : EventArgs
    {
        public BoundCheckChangeEventArgs(ItemCheck<TModel> item)
        {
            Item = item;
        }

        /// <summary>The item whose check changed.</summary>
        public ItemCheck<TModel> Item { get; }
    }
}
