/*
 * Supplies the product's identity to the boot framework: how it starts, its product code, the
 * licence roles it accepts, and the About text. GetAboutText returns XAML inline markup in which
 * the <%...%> tokens are left as written.
 */
using System;
using System.Text;
using WelmeLio.ApplicationCore.Boot.Services;

namespace DataStream.WPFGUI.Services
{
    public class AppProductDataStreamService : AppProductService
    {
        public override StartupType StartupMode => StartupType.EmbeddedLicenseServer;

        public override String ProductCode => @"DATA-CLNR";

        /// <summary>
        /// Lists the roles as one comma-separated string with no spaces, held as a single value.
        /// </summary>
        public override String LicenseRolesRequired => @"PRO_FULL,LITE";

        public override String GetAboutText()
        {
            StringBuilder sbUpdateText = new StringBuilder();

            // The outer Span applies one font family and size to every paragraph below, so the
            // closing </Span> at the end must stay in place for the markup to be well formed.
            sbUpdateText.Append(@"<Span FontFamily=""Verdana"" FontSize=""14"">");

            sbUpdateText.Append(@"Thank you for using <Hyperlink NavigateUri=""<%ProductURL%>""><%ProductName%></Hyperlink>. Feel free to use it as you wish; we hope that it will be useful to you.");
            // Two LineBreak elements in a row leave an empty line between paragraphs.
            sbUpdateText.Append(@"<LineBreak/><LineBreak/>");

            sbUpdateText.Append(@"<Hyperlink NavigateUri=""<%ProductURL%>""><%ProductName%></Hyperlink> has been designed to be simple and efficient to use, but if you have any suggestions or other feedback please feel free to contact us by visiting the <Hyperlink NavigateUri=""<%FeedbackURL%>"">website</Hyperlink>, or clicking the feedback link.");
            sbUpdateText.Append(@"<LineBreak/><LineBreak/>");

            sbUpdateText.Append(@"To check for updates please visit <Hyperlink NavigateUri=""<%CompanyURL%>""><%CompanyName%></Hyperlink>.");

            sbUpdateText.Append(@"</Span>");

            return sbUpdateText.ToString();
        }
    }
}
