// Plain stand-in for the framework's licence service (WelmeLio.ApplicationCore.Boot): there is no licence
// server here, so it finds no licence and the product runs in Lite mode. It never grants Full.
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.Boot.Product.Licensing.Constants;

namespace WelmeLio.ApplicationCore.Boot.Services
{
    public class AppLicenseService : IAppLicenseService
    {
        public ApplicationMode ApplicationMode => ApplicationMode.Lite;

        /// <summary>No licence is held.</summary>
        public Product.Licensing.Model.LicenseDetail PrimaryLicense => null;

        /// <summary>No licence is held.</summary>
        public Product.Licensing.Model.LicenseCollection Licenses { get; } = new Product.Licensing.Model.LicenseCollection();
    }
}
