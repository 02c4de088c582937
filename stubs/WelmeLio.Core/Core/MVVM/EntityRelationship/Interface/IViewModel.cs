// Replacement for the framework's view-model contract (WelmeLio.Core); called members only.
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Mediator;

namespace WelmeLio.Core.MVVM.EntityRelationship.Interface
{
    /// <summary>A view model: it lives in a zone and reaches that zone's mediator.</summary>
    public interface IViewModel
    {
        ZoneBase Zone { get; }

        MessageMediator Mediator { get; }
    }
}
