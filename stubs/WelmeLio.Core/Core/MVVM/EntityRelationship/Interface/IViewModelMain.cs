// Replacement for the framework's window view-model contract (WelmeLio.Core); called members only.
namespace WelmeLio.Core.MVVM.EntityRelationship.Interface
{
    /// <summary>The model a window shows: the context its controls resolve to.</summary>
    public interface IViewModelMain : IViewModel
    {
    }
}
