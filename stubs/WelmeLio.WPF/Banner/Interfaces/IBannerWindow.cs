// Replacement for the framework's banner-window marker (WelmeLio.ApplicationCore.WPF); called members only.
namespace WelmeLio.ApplicationCore.WPF.Banner.Interfaces
{
    /// <summary>A window that can show a passing banner message (see BannerHelper).</summary>
    public interface IBannerWindow
    {
    }
}
