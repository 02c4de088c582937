// Replacement for the framework's image source kinds (WelmeLio.Core.WPFGUI); called members only.
namespace WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties
{
    /// <summary>The kind of image source a command's image resource is turned into.</summary>
    public enum ImageSource
    {
        /// <summary>The path of the command's SVG file.</summary>
        SvgFileSource
    }
}
