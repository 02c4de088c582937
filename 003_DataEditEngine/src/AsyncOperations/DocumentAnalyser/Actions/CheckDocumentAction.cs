/*
 * Background analysis that walks a column iterator built over a cell rectangle made from the view.
 * It counts the cells it visits, the empty ones, and the non-empty ones that contain any of the
 * given delimiter characters. Execute polls the running callback before it starts, at every step
 * and at the end, and returns null whenever the callback reports false, so a stopped run never
 * yields a partial summary. Column head cells are counted too, with the column name standing as
 * their value.
 */
using WelmeLio.Core.TextTable.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Actions.Model;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Actions.Shared;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Interface;
using System;

namespace DataEdit.Engine.AsyncOperations.DocumentAnalyser.Actions
{
    public class CheckDocumentAction : CellIterationAction, IAnalysisAction<DocumentSummary>
    {
        private readonly View _cellSource;
        private readonly DelimeterSet _delimiters;
        private readonly char[] _delimiterChars;


        public CheckDocumentAction(View cellSource, DelimeterSet delimiters)
            : base(new CellColumnIterator(new CellRect(cellSource)))
        {
            _cellSource = cellSource;
            _delimiters = delimiters;
            // Null when no delimiter set is given; Execute then skips the delimiter check.
            _delimiterChars = _delimiters?.Delimeters;
        }


        public DocumentSummary Execute(Func<bool> funcRunning)
        {
            DocumentSummary summary = new DocumentSummary();

            // Prepare
            if (!funcRunning())
            {
                return null;
            }
            // Counters start at zero, so CellCountFilled is the visited count minus the empty
            // count.
            summary.CellCount = 0UL;
            summary.CellCountEmpty = 0UL;
            summary.CellCountDelimiters = 0UL;

            // Calculate
            Iterator.MoveFirst();
            while (funcRunning() && Iterator.IsValid())
            {
                // Check current cell.
                string strValue = GetValue(Iterator.Position);
                summary.CellCount++;
                // The empty and delimiter counts exclude each other: an empty cell is never
                // checked for delimiters.
                if (string.IsNullOrEmpty(strValue))
                {
                    summary.CellCountEmpty++;
                }
                else if (_delimiters != null)
                {
                    // One hit is enough. A cell containing several delimiter characters still adds
                    // 1.
                    if (strValue.IndexOfAny(_delimiterChars) != -1)
                    {
                        summary.CellCountDelimiters++;
                    }
                }

                // Next
                Iterator.MoveNext();
            }

            // Complete
            if (!funcRunning())
            {
                // A stop that arrives after the last cell discards the finished counts as well.
                return null;
            }
            return summary;
        }


        private string GetValue(ICell cell)
        {
            // For a column head, the column's name is read instead of a grid value.
            if (cell.IsColumnHead)
            {
                return _cellSource.Columns[cell.Column].Name;
            }
            else
            {
                return _cellSource[cell.Row, cell.Column];
            }
        }
    }
}
