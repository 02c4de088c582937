/*
 * Navigable activity panel for searching that also supplies a match expression, a cell processor
 * and the cell bounds to search within.
 */
using System.Text.RegularExpressions;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface
{
    public interface IActivityPanelSearch: IActivityPanelNavigable
    {
        Regex GetMatchExpression();
        ProcessorOperationCell_Base CreateCellProcessor();

        CellRect GetSearchBounds();
    }
}
