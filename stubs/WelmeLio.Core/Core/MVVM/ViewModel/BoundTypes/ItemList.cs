// Replacement for the framework's bound list item (WelmeLio.Core.MVVM); called members only.
using System.ComponentModel;
using WelmeLio.Core.Common;

namespace WelmeLio.Core.MVVM.ViewModel.BoundTypes
{
    /// <summary>A view item that wraps one model of a bound list.</summary>
    public class ItemList<T> : NotificationObject
    {
        public ItemList(T model)
        {
            Model = model;
            if (model is INotifyPropertyChanged notify)
            {
                notify.PropertyChanged += (sender, e) => OnModelPropertyChanged(e.PropertyName);
            }
        }

        public T Model { get; }

        /// <summary>The bound list that holds the item (set as it joins and leaves one); null when none.</summary>
        public object Owner { get; internal set; }

        /// <summary>Called when a property of the model changed (when the model reports changes).</summary>
        protected virtual void OnModelPropertyChanged(string propertyName)
        {
        }
    }
}
