// Replacement for the framework's child view-model contract (WelmeLio.Core); called members only.
namespace WelmeLio.Core.MVVM.EntityRelationship.Interface
{
    /// <summary>A model held by another that is told before and after its holder changes.</summary>
    public interface IChildViewModel
    {
        void ParentModelChanging();

        void ParentModelChanged();
    }
}
