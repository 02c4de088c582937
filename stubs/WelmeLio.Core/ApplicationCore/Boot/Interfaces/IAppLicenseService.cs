// Replacement for the framework's licence contract (WelmeLio.ApplicationCore.Boot); called members only.
using WelmeLio.ApplicationCore.Boot.Product.Licensing.Constants;

namespace WelmeLio.ApplicationCore.Boot.Interfaces
{
    /// <summary>The mode the licence allows the program to run in.</summary>
    public interface IAppLicenseService : IService
    {
        ApplicationMode ApplicationMode { get; }

        /// <summary>The licence the program runs under; null when none is held.</summary>
        Product.Licensing.Model.LicenseDetail PrimaryLicense { get; }

        /// <summary>The licences held.</summary>
        Product.Licensing.Model.LicenseCollection Licenses { get; }
    }
}
