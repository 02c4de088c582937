// Replacement for the framework's service marker (WelmeLio.ApplicationCore.Boot); called members only.
namespace WelmeLio.ApplicationCore.Boot.Interfaces
{
    /// <summary>Marks a class kept in the service registry.</summary>
    public interface IService
    {
    }
}
