// Replacement for the framework's sibling-product service contract (WelmeLio.ApplicationCore.WPF); called members only.
using WelmeLio.ApplicationCore.Boot.Interfaces;

namespace WelmeLio.ApplicationCore.WPF.Interfaces
{
    /// <summary>Links the program with the other products installed beside it, once its main window is up.</summary>
    public interface IAppExternalProductService : IService
    {
        void StartInitialise();
    }
}
