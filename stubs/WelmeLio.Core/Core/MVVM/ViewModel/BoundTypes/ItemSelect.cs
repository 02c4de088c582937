// Replacement for the framework's selectable list item (WelmeLio.Core.MVVM); called members only.
using System;
namespace WelmeLio.Core.MVVM.ViewModel.BoundTypes
{
    /// <summary>A view item that can be selected (bound to a list box item's IsSelected).</summary>
    public class ItemSelect<T> : ItemList<T>, ISelectableItem
    {
        private bool _isSelected;

        public ItemSelect(T model) : base(model)
        {
        }

        /// <summary>Raised when IsSelected changes.</summary>
        public event EventHandler SelectionChanged;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (SetAndNotify(ref _isSelected, value))
                {
                    SelectionChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }
}
