// Replacement for the framework's licence modes (WelmeLio.ApplicationCore.Boot); called members only.
namespace WelmeLio.ApplicationCore.Boot.Product.Licensing.Constants
{
    /// <summary>The modes a licence can put a product in; Lite is what runs without a licence.</summary>
    public enum ApplicationMode
    {
        Lite,
        Full,
        Standalone,
        StandalonePro,
        StandaloneLite,
        StandaloneDemo
    }
}
