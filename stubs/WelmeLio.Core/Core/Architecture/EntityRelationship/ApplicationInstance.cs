// Replacement for the framework's application instance (WelmeLio.Core); called members only.
namespace WelmeLio.Core.Architecture.EntityRelationship
{
    /// <summary>
    /// The running application: holds the one service registry (shared with ZoneApplication).
    /// Partial so the WPF replacement can add what its callers need.
    /// </summary>
    public partial class ApplicationInstance
    {
        private static readonly ApplicationInstance _current = new ApplicationInstance();
        private static readonly ServiceRegistry _services = new ServiceRegistry();

        public static ApplicationInstance Current => _current;

        /// <summary>The registry shared by ApplicationInstance and ZoneApplication.</summary>
        public static ServiceRegistry SharedServices => _services;

        public ServiceRegistry Services => _services;
    }
}
