// Replacement for the framework's application zone (WelmeLio.Core); called members only.
using WelmeLio.Core.Architecture.EntityRelationship;

namespace WelmeLio.Core.Architecture.ZoneManager
{
    /// <summary>
    /// The application's top zone. Its Services are the same registry as
    /// ApplicationInstance.Current.Services. Partial so the WPF replacement can add the rest.
    /// </summary>
    public partial class ZoneApplication
    {
        private static ZoneApplication _current;

        public static ZoneApplication Current => _current ?? (_current = new ZoneApplication());

        public ServiceRegistry Services => ApplicationInstance.SharedServices;
    }
}
