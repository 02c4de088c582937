using WelmeLio.ApplicationCore.WPF.Services;

namespace DataApp.Shared.WPFGUI.Services
{
    /// <summary>
    /// The visual service the data programs share. Each program derives from it and reads its own
    /// appearance settings (accent and colour mode) in ApplyCurrentTheme before applying them.
    /// </summary>
    public class DataGearAppVisualService : AppVisualService
    {
    }
}
