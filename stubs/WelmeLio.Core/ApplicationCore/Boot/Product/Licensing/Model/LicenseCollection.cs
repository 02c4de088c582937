// Replacement for the framework's list of held licences (WelmeLio.ApplicationCore.Boot); called members only.
using System.Collections.Generic;
using System.Linq;
using WelmeLio.ApplicationCore.Boot.Product.Licensing.Constants;

namespace WelmeLio.ApplicationCore.Boot.Product.Licensing.Model
{
    /// <summary>The licences held.</summary>
    public class LicenseCollection : List<LicenseDetail>
    {
        /// <summary>Whether a held licence grants the Full mode.</summary>
        public bool HaveFullLicenses()
        {
            return this.Any(license => license.Mode == ApplicationMode.Full);
        }
    }
}
