using DataApp.Shared.Engine.DataClean;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Interface
{
    /// <summary>
    /// A page that holds a cleaner.
    /// </summary>
    public interface ICleanerContainer
    {
        /// <summary>
        /// Gets the cleaner held by the page, or null.
        /// </summary>
        DataCleanRules DataCleaner { get; }
    }
}
