// Replacement for the framework's checkable list item (WelmeLio.Core.MVVM); called members only.
using System;

namespace WelmeLio.Core.MVVM.ViewModel.BoundTypes
{
    /// <summary>A view item with a check box; its collection hears of each change of the check.</summary>
    public class ItemCheck<T> : ItemList<T>
    {
        private bool? _isChecked = false;

        public ItemCheck(T model) : base(model)
        {
        }

        /// <summary>Raised after IsChecked changed.</summary>
        public event EventHandler CheckChanged;

        public bool? IsChecked
        {
            get => _isChecked;
            set
            {
                if (SetAndNotify(ref _isChecked, value))
                {
                    CheckChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>Sets the check without telling the collection (used when the collection sets it).</summary>
        internal void SetCheckQuiet(bool? value)
        {
            SetAndNotify(ref _isChecked, value, nameof(IsChecked));
        }
    }
}
