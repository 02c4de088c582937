// Replacement for the framework's product description contract (WelmeLio.ApplicationCore.Boot); called members only.
using System;
using WelmeLio.ApplicationCore.Boot.Services;

namespace WelmeLio.ApplicationCore.Boot.Interfaces
{
    /// <summary>What the running product is: code, licence roles, start mode, About text.</summary>
    public interface IAppProductService : IService
    {
        StartupType StartupMode { get; }

        Boolean AllowPortable { get; }

        String ProductCode { get; }

        String[] AlternativeProductCodes { get; }

        String LicenseRolesRequired { get; }

        String GetAboutText();
    }
}
