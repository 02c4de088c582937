// Replacement for the framework's visual (theme) service contract (WelmeLio.ApplicationCore.WPF); called members only.
using WelmeLio.ApplicationCore.Boot.Interfaces;

namespace WelmeLio.ApplicationCore.WPF.Interfaces
{
    /// <summary>The program's look: accent colour and light or dark mode, applied to the application's resources.</summary>
    public interface IAppVisualService : IService
    {
        string AccentName { get; set; }

        bool DarkMode { get; set; }

        /// <summary>Reads the appearance settings and applies the theme they name.</summary>
        void ApplyCurrentTheme();

        /// <summary>Applies the current accent and mode.</summary>
        void ApplyTheme();
    }
}
