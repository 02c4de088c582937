using System;
using System.Linq;
using System.Text;
using WelmeLio.ApplicationCore.Boot.Services;

namespace DataTools.WPFGUI.Services
{
    /// <summary>
    /// Application product service
    /// </summary>
    /// <seealso cref="WelmeLio.ApplicationCore.Boot.Services.AppProductService" />
    public class AppProductDataToolsService : AppProductService
    {
        /// <summary>
        /// Gets the startup mode.
        /// </summary>
        /// <value>
        /// The startup mode.
        /// </value>
        public override StartupType StartupMode
        {
            // The product runs in user startup mode and may run as a portable install.
            get { return StartupType.User; }
        }

        /// <summary>
        /// Gets a value indicating whether AllowPortable is permitted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if allow portable; otherwise, <c>false</c>.
        /// </value>
        public override bool AllowPortable
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the main product code.
        /// </summary>
        /// <value>
        /// The main product code.
        /// </value>
        public override string ProductCode
        {
            // Main code for licensing; AlternativeProductCodes lists the other code also accepted
            // for this product.
            get { return @"DATA-EDIT"; }
        }

        /// <summary>
        /// Gets the alternative product codes.
        /// </summary>
        /// <value>
        /// The alternative product codes.
        /// </value>
        public override string[] AlternativeProductCodes
        {
            get { return new[] {"EDITR"}; }
        }

        /// <summary>
        /// Gets the license roles required to be permitted to run the application.
        /// </summary>
        /// <value>
        /// The license roles required.
        /// </value>
        public override string LicenseRolesRequired
        {
            // Comma separated list of licence roles; per the summary these are the roles permitted
            // to run the application.
            get { return @"PRO_FULL,LITE"; }
        }

        /// <summary>
        /// Gets the about text.
        /// </summary>
        /// <returns></returns>
        public override string GetAboutText()
        {
            // The text is XAML inline markup in one Span, so the parts must stay well formed when
            // joined; the <%...%> tokens are left in for the base service to fill with product and
            // company values.
            var textAboutBuilder = new StringBuilder();
            textAboutBuilder.Append(
                            "<Span FontFamily=\"Verdana\" FontSize=\"14\">" +
                            "Thank you for using <Hyperlink NavigateUri=\"<%ProductURL%>\"><%ProductName%></Hyperlink>; we hope that it will be useful to you.");
            textAboutBuilder.Append("<LineBreak/><LineBreak/>");
            textAboutBuilder.Append("<Hyperlink NavigateUri=\"<%ProductURL%>\"><%ProductName%></Hyperlink> has been designed to be simple and efficient to use, but if you have any suggestions or other feedback please feel free to contact us by visiting the <Hyperlink NavigateUri=\"<%FeedbackURL%>\">website</Hyperlink>, or clicking the feedback link.");
            textAboutBuilder.Append("<LineBreak/><LineBreak/>");
            textAboutBuilder.Append("To check for updates please visit <Hyperlink NavigateUri=\"<%CompanyURL%>\"><%CompanyName%></Hyperlink>.");
            textAboutBuilder.Append("</Span>");
            return textAboutBuilder.ToString();
        }
    }
}
