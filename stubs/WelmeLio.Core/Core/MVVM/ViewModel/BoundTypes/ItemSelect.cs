// Replacement for the framework's selectable list item (WelmeLio.Core.MVVM); called members only.
namespace WelmeLio.Core.MVVM.ViewModel.BoundTypes
{
    /// <summary>A view item that can be selected (bound to a list box item's IsSelected).</summary>
    public class ItemSelect<T> : ItemList<T>
    {
        private bool _isSelected;

        public ItemSelect(T model) : base(model)
        {
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetAndNotify(ref _isSelected, value);
        }
    }
}
