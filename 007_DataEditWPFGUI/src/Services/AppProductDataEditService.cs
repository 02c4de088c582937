/*
 * Supplies the data editor's product settings to the application boot layer. It sets instance
 * startup mode and allows portable use. It declares one main and one alternative product code, and
 * gives the accepted license roles as one comma-separated string. It also builds the About text
 * and reads proxy settings from the shared application settings.
 */
namespace DataEdit.WPFGUI.Services
{
    using System;
    using System.Text;
    using DataApp.Shared.WPFGUI.SettingsSpecialised;
    using WelmeLio.ApplicationCore.Boot.Interfaces;
    using WelmeLio.ApplicationCore.Boot.Services;
    using WelmeLio.Core.Architecture.EntityRelationship;
    using WelmeLio.Core.WEB.Model;

    public class AppProductDataEditService : AppProductService
    {
        public override StartupType StartupMode { get { return StartupType.INSTANCE; } }
        public override bool AllowPortable { get { return true; } }
        public override string ProductCode { get { return "DATA-EDIT"; } }
        public override string[] AlternativeProductCodes { get { return new string[] { "EDITR" }; } }
        public override string LicenseRolesRequired { get { return "PRO_FULL,LITE"; } }

        /// <summary>
        /// Returns a WPF inline markup fragment wrapped in a single Span. This method does not
        /// replace the &lt;%...%&gt; tokens, so they reach the caller as literal text inside the
        /// Hyperlink URIs and labels.
        /// </summary>
        public override string GetAboutText()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<Span FontFamily=\"Verdana\" FontSize=\"14\">");
            sb.Append("Thank you for using <Hyperlink NavigateUri=\"<%ProductURL%>\"><%ProductName%></Hyperlink>. Feel free to use it as you wish; we hope that it will be useful to you.");
            sb.Append("<LineBreak/><LineBreak/>");
            sb.Append("<Hyperlink NavigateUri=\"<%ProductURL%>\"><%ProductName%></Hyperlink> has been designed to be simple and efficient to use, but if you have any suggestions or other feedback please feel free to contact us by visiting the <Hyperlink NavigateUri=\"<%FeedbackURL%>\">website</Hyperlink>, or clicking the feedback link.");
            sb.Append("<LineBreak/><LineBreak/>");
            sb.Append("To check for updates please visit <Hyperlink NavigateUri=\"<%CompanyURL%>\"><%CompanyName%></Hyperlink>.");
            sb.Append("</Span>");
            return sb.ToString();
        }

        public override ProxyConfig LoadProxySettings()
        {
            // Proxy configuration is read from the settings held by the located
            // IAppFacilitiesService, so that service must be registered before this is called.
            return NetworkSettings.LoadProxyConfig(ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>().AppSettings);
        }
    }
}
