// Replacement for the framework's text source kinds (WelmeLio.Core.WPFGUI); called members only.
namespace WelmeLio.Core.WPFGUI.Enhancements.AttachedProperties
{
    /// <summary>The kind of text a command source is shown by.</summary>
    public enum TextSource
    {
        /// <summary>The name of the source.</summary>
        SourceName
    }
}
