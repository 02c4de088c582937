using DataApp.Shared.WPFGUI.EditorCleanerGroup;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Interface
{
    /// <summary>
    /// A view that hosts the cleaner editor.
    /// </summary>
    public interface IEditCleanerHost
    {
        /// <summary>
        /// Gets the editor model shown, or null.
        /// </summary>
        EditorCleanerModel CleanerModel { get; }
    }
}
