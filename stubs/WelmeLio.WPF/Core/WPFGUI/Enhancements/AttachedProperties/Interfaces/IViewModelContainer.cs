// Replacement for the framework's view-model holder contract (WelmeLio.Core.WPFGUI); called members only.
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;

namespace WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties.Interfaces
{
    /// <summary>A control that shows a view model and hands it out.</summary>
    public interface IViewModelContainer
    {
        BaseViewModel LocalViewModel { get; }
    }
}
