// Replacement for the framework's application instance (WelmeLio.Core): the mediator part; called members only.
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Mediator;

namespace WelmeLio.Core.Architecture.EntityRelationship
{
    public partial class ApplicationInstance
    {
        /// <summary>The application's mediator, the same one as ZoneApplication.Current.Mediator.</summary>
        public MessageMediator Mediator => ZoneApplication.ApplicationMediator;
    }
}
