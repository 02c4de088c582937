// Replacement for the framework's product description base (WelmeLio.ApplicationCore.Boot); called members only.
using System;
using WelmeLio.ApplicationCore.Boot.Interfaces;

namespace WelmeLio.ApplicationCore.Boot.Services
{
    /// <summary>Base of each product's description; the product overrides what it sets.</summary>
    public abstract class AppProductService : IAppProductService
    {
        public abstract StartupType StartupMode { get; }

        public virtual Boolean AllowPortable => false;

        public abstract String ProductCode { get; }

        public virtual String[] AlternativeProductCodes => new String[0];

        public abstract String LicenseRolesRequired { get; }

        public abstract String GetAboutText();
    }
}
