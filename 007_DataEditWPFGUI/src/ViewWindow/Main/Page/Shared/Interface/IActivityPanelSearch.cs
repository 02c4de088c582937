using System.Text.RegularExpressions;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface
{
    /// <summary>
    /// Interface to a search model.
    /// </summary>
    public interface IActivityPanelSearch : IActivityPanelNavigable
    {
        /// <summary>
        /// Retrieve a regex expression for the match
        /// </summary>
        /// <returns>The generated Regex instance.</returns>
        Regex GetMatchExpression();

        /// <summary>
        /// Create a cell processor from the screen
        /// </summary>
        /// <returns>The generated instance, or null if not available.</returns>
        ProcessorOperationCell_Base CreateCellProcessor();

        /// <summary>
        /// Get the search bounds for use with each search
        /// </summary>
        /// <returns>The current cell range</returns>
        CellRect GetSearchBounds();
    }
}
