// Replacement for the framework's application zone (WelmeLio.Core): the zone part; called members only.
using WelmeLio.Core.MVVM.Mediator;

namespace WelmeLio.Core.Architecture.ZoneManager
{
    /// <summary>
    /// The application zone is the root of all window zones. Its Mediator is the application's
    /// mediator, the same one as ApplicationInstance.Current.Mediator.
    /// </summary>
    public partial class ZoneApplication : ZoneBase
    {
        private static readonly MessageMediator _applicationMediator = new MessageMediator();

        public ZoneApplication()
            : base(null, _applicationMediator)
        {
        }

        /// <summary>The mediator shared by the application zone and ApplicationInstance.</summary>
        public static MessageMediator ApplicationMediator => _applicationMediator;
    }
}
