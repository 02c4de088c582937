// Replacement for the framework's product description base (WelmeLio.ApplicationCore.Boot); called members only.
using System;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.WEB.Model;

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

        /// <summary>The proxy web calls go through; none unless the product reads one from its settings.</summary>
        public virtual ProxyConfig LoadProxySettings() => null;
    }
}
