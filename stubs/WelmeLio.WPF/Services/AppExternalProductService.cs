// Plain stand-in for the framework's sibling-product service (WelmeLio.ApplicationCore.WPF): there is no
// product registry here, so initialising links nothing; the programs open each other's files directly
// (see MsgOpenWithProduct).
using WelmeLio.ApplicationCore.WPF.Interfaces;

namespace WelmeLio.ApplicationCore.WPF.Services
{
    public class AppExternalProductService : IAppExternalProductService
    {
        /// <summary>True once the main window asked for the start-up initialisation.</summary>
        public bool Initialised { get; private set; }

        public void StartInitialise()
        {
            Initialised = true;
        }
    }
}
