// Replacement for the framework's licence details (WelmeLio.ApplicationCore.Boot); called members only.
using WelmeLio.ApplicationCore.Boot.Product.Licensing.Constants;

namespace WelmeLio.ApplicationCore.Boot.Product.Licensing.Model
{
    /// <summary>What a held licence tells about its product's pages.</summary>
    public class LicenseDetail
    {
        /// <summary>The page listing the product's versions.</summary>
        public string HistoryURL { get; set; } = string.Empty;

        /// <summary>The page the product is downloaded from.</summary>
        public string DownloadURL { get; set; } = string.Empty;

        /// <summary>The mode the licence grants.</summary>
        public ApplicationMode Mode { get; set; } = ApplicationMode.Lite;
    }
}
