// Replacement for the framework's start modes (WelmeLio.ApplicationCore.Boot); called members only.
namespace WelmeLio.ApplicationCore.Boot.Services
{
    /// <summary>How a product starts and finds its licence.</summary>
    public enum StartupType
    {
        Application,
        INSTANCE,
        User,
        EmbeddedLicenseServer
    }
}
