// Replacement for the framework's selectable view item (WelmeLio.Core.MVVM.ViewModel.BoundTypes); called members only.
namespace WelmeLio.Core.MVVM.ViewModel.BoundTypes
{
    /// <summary>A view item that can be selected.</summary>
    public interface ISelectableItem
    {
        bool IsSelected { get; set; }
    }
}
