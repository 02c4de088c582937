/*
 * Describes the product to the boot framework: application startup, portable use allowed, and an
 * empty product code, license roles and about text.
 */
using WelmeLio.ApplicationCore.Boot.Services;

namespace DataEdit.Extensions.WPFGUI.Services
{
    public class AppDataEditExtensionsService : AppProductService
    {
        public override string ProductCode => string.Empty;

        public override StartupType StartupMode => StartupType.Application;

        public override bool AllowPortable => true;

        public override string LicenseRolesRequired => string.Empty;

        public override string GetAboutText()
        {
            return string.Empty;
        }
    }
}
